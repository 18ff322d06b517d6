namespace StepBack.Rendering
{
    /// <summary>
    /// Data for one step of an animation. Every field is optional, and a null means that channel
    /// has nothing in this step.
    /// </summary>
    public class AnimationFrame
    {
        public string frame = null;
        public string sfx = null;
        public string voice = null;
        public string text = null;
        public string QTE = null;
        public string MP = null;
        public string particles = null;
        public string music = null;
        public bool isLast = false; // Blocks further trigging of animations
        /// <summary>
        /// Defaults to false, so no follow-up animation is chosen unless the flag is set.
        /// </summary>
        public bool NEXT = false; // Will apply a random following aniamtions. 
    }
}
