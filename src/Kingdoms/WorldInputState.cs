/*
 * Base for the world map's touch-input states: handleInput returns the next state, or null to
 * stay, while enterState and exitState bracket each state.
 */
namespace Kingdoms
{
    public abstract class WorldInputState
    {
        protected WorldInputState() { }
        public virtual WorldInputState handleInput(WorldMap castle, TouchInputState input, PinchInputHandler pinch) { return null; }
        public virtual void enterState(WorldMap castle, TouchInputState input) { }
        public virtual void exitState(WorldMap castle, TouchInputState input) { }
    }
}
