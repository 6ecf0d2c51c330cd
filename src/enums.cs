/*
 * Declares named state and mode enumerations with no behavior, for other game code to use.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Outer
{   
    public enum WaterTechnique { MainMoving }

    internal enum TitleState { Working, Done }
    public enum StageState { Playing, Done }

    /// <summary>
    /// Members number from zero in order, so TransitionOn is 0 and Hidden is 3.
    /// </summary>
    public enum ScreenState { TransitionOn, Active, TransitionOff, Hidden }
    
}
