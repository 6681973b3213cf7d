using QFramework;

namespace FindingLoveGame
{
    /// <summary>
    /// Only raises InitTwoDEvent and changes no model state.
    /// </summary>
    public class InitTwoDCommand : AbstractCommand
    {
        protected override void OnExecute()
        {
            this.SendEvent<InitTwoDEvent>();
        }
    }
}
