/*
 * Small helpers: copying by reflection, picking an id by cumulative thresholds, and delayed
 * callbacks run as coroutines on the persistent SomeUtilsRunner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class SomeUtils
{
    /// <summary>
    /// 移出屏幕用的位置。
    /// </summary>
    public static readonly Vector3 OUT_VECT = new Vector3(10000, 10000, 0);

    public const float TOTAL_SEC_ONE_DAY_F = 86400f;

    /// <summary>
    /// 把 from 的公有字段和可写属性复制到 to（同名同类型）。
    /// </summary>
    public static void CopyProp(object from, object to)
    {
        foreach (var field in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Fields are matched by name only. If the target's field of that name has an
            // incompatible type, SetValue throws.
            to.GetType().GetField(field.Name)?.SetValue(to, field.GetValue(from));
        }
        foreach (var prop in from.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            var target = to.GetType().GetProperty(prop.Name);
            if (prop.CanRead && target != null && target.CanWrite)
            {
                target.SetValue(to, prop.GetValue(from));
            }
        }
    }

    /// <summary>
    /// 按累计阈值抽一个 id：第一个阈值大于随机数的 id，都没抽中返回 0。
    /// </summary>
    public static int GetRandomId(Dictionary<int, float> cumulative)
    {
        // Both ends of the range are included. With {3:0.2, 7:0.5, 9:1.0}, r = 0.35 gives 7, and r
        // = 1.0 passes no threshold, so the method returns 0. The thresholds must be enumerated in
        // ascending order.
        var r = UnityEngine.Random.Range(0f, 1f);
        foreach (var item in cumulative)
        {
            if (r < item.Value)
            {
                return item.Key;
            }
        }
        return 0;
    }

    public static void WaitOneFrame(Action action)
    {
        // Yielding null waits exactly one frame before the action runs.
        SomeUtilsRunner.Instance.StartCoroutine(Wait(null, action));
    }

    public static void WaitSecFun(Action action, float seconds)
    {
        SomeUtilsRunner.Instance.StartCoroutine(Wait(new WaitForSeconds(seconds), action));
    }

    private static IEnumerator Wait(object wait, Action action)
    {
        yield return wait;
        action?.Invoke();
    }
}

/// <summary>
/// SomeUtils 延时回调用的协程宿主。
/// </summary>
public class SomeUtilsRunner : MonoSingleton<SomeUtilsRunner>
{
}
