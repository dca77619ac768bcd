/*
 * Box2D contact listener. It forwards each contact event to the user data of both bodies when that
 * user data implements the matching callback interface. fgPhysDyna.SetCollisionCallback is what
 * places such objects in a body's user data. Both bodies receive the same Contact, so each
 * callback has to tell from the fixtures which side it is on.
 */
using System;
using Box2D.XNA;

namespace velralix
{
    public class fgPhysContactListener : IContactListener
    {

        /// <summary>
        /// b_before is true when a contact begins and false when it ends; body A is notified before
        /// body B.
        /// </summary>
        private void _SendCallback(Contact contact, bool b_before)
        {
            // call callback of user data contact was BeginContact
            Object dataA = contact.GetFixtureA().GetBody().GetUserData();
            if (dataA is fgPhysCollisionCallback)
            {
                ((fgPhysCollisionCallback)dataA).CollisionCallback(contact, b_before);
            }
            Object dataB = contact.GetFixtureB().GetBody().GetUserData();
            if (dataB is fgPhysCollisionCallback)
            {
                ((fgPhysCollisionCallback)dataB).CollisionCallback(contact, b_before);
            }
        }
        public void BeginContact(Contact contact)
        {
            _SendCallback(contact, true);
        }

        public void EndContact(Contact contact)
        {
            _SendCallback(contact, false);
        }

        public void PreSolve(Contact contact, ref Manifold oldManifold)
        {
            // Both bodies are notified in turn, A first; oldManifold is not passed on.
            Object dataA = contact.GetFixtureA().GetBody().GetUserData();
            if (dataA is fgPhysPreSolveCallback)
            {
                ((fgPhysPreSolveCallback)dataA).PreSolveCallback(contact);
            }
            Object dataB = contact.GetFixtureB().GetBody().GetUserData();
            if (dataB is fgPhysPreSolveCallback)
            {
                ((fgPhysPreSolveCallback)dataB).PreSolveCallback(contact);
            }
        }

        public void PostSolve(Contact contact, ref ContactImpulse impulse)
        {
            // If body A's handler returns false, body B's handler is skipped for this contact; B's
            // own return value is ignored.
            bool b = true;
            Object dataA = contact.GetFixtureA().GetBody().GetUserData();
            if (dataA is fgPhysPostSolveCallback)
            {
                b = ((fgPhysPostSolveCallback)dataA).PostSolveCallback(contact, ref impulse);
                if (!b)
                    return;
            }
            Object dataB = contact.GetFixtureB().GetBody().GetUserData();
            if (dataB is fgPhysPostSolveCallback)
            {
                ((fgPhysPostSolveCallback)dataB).PostSolveCallback(contact, ref impulse);
            }
        }
    }
}
