/*
 * Abstract screen state for states that receive a string result through ReceiveString.
 */
namespace KingdomsUnity.Interface.Screens.ScreenStates
{
    abstract class ScreenState_StringRequester : ScreenState
    {
        protected ScreenState_StringRequester()
        {
        }

        public abstract void ReceiveString(string data);
    }
}
