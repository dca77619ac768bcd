/*
 * Declares a callback that receives a Box2D contact and returns nothing.
 */
using Box2D.XNA;

namespace velralix
{
    public interface fgPhysPreSolveCallback
    {
        /// <summary>
        /// Returns nothing, unlike PostSolveCallback, so it cannot skip the other body's callback.
        /// </summary>
        void PreSolveCallback(Contact contact);
    }
}
