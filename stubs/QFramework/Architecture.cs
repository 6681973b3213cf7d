// Stand-in for QFramework: architecture, models, systems, utilities, commands, events.
using System;
using System.Collections.Generic;

namespace QFramework
{
    public interface IArchitecture
    {
        void RegisterModel<T>(T model) where T : IModel;
        void RegisterSystem<T>(T system) where T : ISystem;
        void RegisterUtility<T>(T utility) where T : IUtility;
        T GetModel<T>() where T : class, IModel;
        T GetSystem<T>() where T : class, ISystem;
        T GetUtility<T>() where T : class, IUtility;
        void SendCommand<T>(T command) where T : ICommand;
        void SendCommand<T>() where T : ICommand, new();
        void SendEvent<T>() where T : new();
        void SendEvent<T>(T e);
        IUnRegister RegisterEvent<T>(Action<T> onEvent);
        void UnRegisterEvent<T>(Action<T> onEvent);
    }

    public abstract class Architecture<T> : IArchitecture where T : Architecture<T>, new()
    {
        private static T mInstance;
        private bool mInited;
        private readonly List<IModel> mModels = new List<IModel>();
        private readonly List<ISystem> mSystems = new List<ISystem>();
        private readonly Dictionary<Type, object> mContainer = new Dictionary<Type, object>();
        private readonly Dictionary<Type, Delegate> mEvents = new Dictionary<Type, Delegate>();

        public static IArchitecture Interface
        {
            get
            {
                if (mInstance == null)
                {
                    // Set before Init, so code run by OnInit that reaches Interface gets this instance.
                    mInstance = new T();
                    mInstance.Init();
                    foreach (var model in mInstance.mModels) model.Init();
                    foreach (var system in mInstance.mSystems) system.Init();
                    mInstance.mModels.Clear();
                    mInstance.mSystems.Clear();
                    mInstance.mInited = true;
                }
                return mInstance;
            }
        }

        protected abstract void Init();

        /// <summary>
        /// This only clears the static instance, so the next Interface access builds a fresh one;
        /// QFramework's Deinit also deinitializes the systems and models and clears the container.
        /// </summary>
        public void Deinit()
        {
            if (mInstance == this) mInstance = null;
        }

        public void RegisterModel<TI>(TI model) where TI : IModel
        {
            model.SetArchitecture(this);
            mContainer[typeof(TI)] = model;
            if (mInited) model.Init();
            else mModels.Add(model);
        }

        public void RegisterSystem<TI>(TI system) where TI : ISystem
        {
            system.SetArchitecture(this);
            mContainer[typeof(TI)] = system;
            if (mInited) system.Init();
            else mSystems.Add(system);
        }

        public void RegisterUtility<TI>(TI utility) where TI : IUtility
        {
            mContainer[typeof(TI)] = utility;
        }

        public TI GetModel<TI>() where TI : class, IModel => Get<TI>();
        public TI GetSystem<TI>() where TI : class, ISystem => Get<TI>();
        public TI GetUtility<TI>() where TI : class, IUtility => Get<TI>();

        private TI Get<TI>() where TI : class
        {
            mContainer.TryGetValue(typeof(TI), out var obj);
            return obj as TI;
        }

        public void SendCommand<TC>(TC command) where TC : ICommand
        {
            command.SetArchitecture(this);
            command.Execute();
        }

        public void SendCommand<TC>() where TC : ICommand, new() => SendCommand(new TC());

        public void SendEvent<TE>() where TE : new() => SendEvent(new TE());

        public void SendEvent<TE>(TE e)
        {
            if (mEvents.TryGetValue(typeof(TE), out var d)) (d as Action<TE>)?.Invoke(e);
        }

        public IUnRegister RegisterEvent<TE>(Action<TE> onEvent)
        {
            mEvents.TryGetValue(typeof(TE), out var d);
            mEvents[typeof(TE)] = Delegate.Combine(d, onEvent);
            return new CustomUnRegister(() => UnRegisterEvent(onEvent));
        }

        public void UnRegisterEvent<TE>(Action<TE> onEvent)
        {
            if (mEvents.TryGetValue(typeof(TE), out var d)) mEvents[typeof(TE)] = Delegate.Remove(d, onEvent);
        }
    }

    public interface IBelongToArchitecture { IArchitecture GetArchitecture(); }
    public interface ICanSetArchitecture { void SetArchitecture(IArchitecture architecture); }
    public interface ICanGetModel : IBelongToArchitecture { }
    public interface ICanGetSystem : IBelongToArchitecture { }
    public interface ICanGetUtility : IBelongToArchitecture { }
    public interface ICanSendCommand : IBelongToArchitecture { }
    public interface ICanSendEvent : IBelongToArchitecture { }
    public interface ICanRegisterEvent : IBelongToArchitecture { }

    public interface IController : ICanGetModel, ICanGetSystem, ICanGetUtility, ICanSendCommand, ICanSendEvent,
        ICanRegisterEvent { }

    public interface IModel : ICanSetArchitecture, ICanGetUtility, ICanSendEvent { void Init(); }

    public interface ISystem : ICanSetArchitecture, ICanGetModel, ICanGetSystem, ICanGetUtility, ICanSendEvent,
        ICanRegisterEvent { void Init(); }

    public interface IUtility { }

    public interface ICommand : ICanSetArchitecture, ICanGetModel, ICanGetSystem, ICanGetUtility, ICanSendCommand,
        ICanSendEvent { void Execute(); }

    public abstract class AbstractModel : IModel
    {
        private IArchitecture mArchitecture;
        IArchitecture IBelongToArchitecture.GetArchitecture() => mArchitecture;
        void ICanSetArchitecture.SetArchitecture(IArchitecture architecture) => mArchitecture = architecture;
        void IModel.Init() => OnInit();
        protected abstract void OnInit();
    }

    public abstract class AbstractSystem : ISystem
    {
        private IArchitecture mArchitecture;
        IArchitecture IBelongToArchitecture.GetArchitecture() => mArchitecture;
        void ICanSetArchitecture.SetArchitecture(IArchitecture architecture) => mArchitecture = architecture;
        void ISystem.Init() => OnInit();
        protected abstract void OnInit();
    }

    public abstract class AbstractCommand : ICommand
    {
        private IArchitecture mArchitecture;
        IArchitecture IBelongToArchitecture.GetArchitecture() => mArchitecture;
        void ICanSetArchitecture.SetArchitecture(IArchitecture architecture) => mArchitecture = architecture;
        void ICommand.Execute() => OnExecute();
        protected abstract void OnExecute();
    }

    public static class CanGetModelExtension
    {
        public static T GetModel<T>(this ICanGetModel self) where T : class, IModel =>
            self.GetArchitecture().GetModel<T>();
    }

    public static class CanGetSystemExtension
    {
        public static T GetSystem<T>(this ICanGetSystem self) where T : class, ISystem =>
            self.GetArchitecture().GetSystem<T>();
    }

    public static class CanGetUtilityExtension
    {
        public static T GetUtility<T>(this ICanGetUtility self) where T : class, IUtility =>
            self.GetArchitecture().GetUtility<T>();
    }

    public static class CanSendCommandExtension
    {
        public static void SendCommand<T>(this ICanSendCommand self, T command) where T : ICommand =>
            self.GetArchitecture().SendCommand(command);

        public static void SendCommand<T>(this ICanSendCommand self) where T : ICommand, new() =>
            self.GetArchitecture().SendCommand<T>();
    }

    public static class CanSendEventExtension
    {
        public static void SendEvent<T>(this ICanSendEvent self) where T : new() =>
            self.GetArchitecture().SendEvent<T>();

        public static void SendEvent<T>(this ICanSendEvent self, T e) => self.GetArchitecture().SendEvent(e);
    }

    public static class CanRegisterEventExtension
    {
        public static IUnRegister RegisterEvent<T>(this ICanRegisterEvent self, Action<T> onEvent) =>
            self.GetArchitecture().RegisterEvent(onEvent);

        public static void UnRegisterEvent<T>(this ICanRegisterEvent self, Action<T> onEvent) =>
            self.GetArchitecture().UnRegisterEvent(onEvent);
    }
}
