/*
 * Abstract screen state for states that receive an integer result through ReceiveInt.
 */
namespace KingdomsUnity.Interface.Screens.ScreenStates
{
    using CommonTypes;
    using Kingdoms;
    using KingdomsUnity.Interface;

    abstract class ScreenState_IntRequester : ScreenState
    {
        protected ScreenState_IntRequester()
        {
        }

        public abstract void ReceiveInt(int data);
    }
}
