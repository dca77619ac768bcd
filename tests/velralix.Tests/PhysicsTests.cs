/*
 * Exercises the physics wrappers, with every body created, stepped and terminated through
 * TestGame.Run on the game's thread. A level built from an fgPhysCollisionFile supplies static
 * rectangles that balls fall onto. Recorder objects listen for contacts and report begin and end
 * events and post-solve calls. Other tests check the conversion between game units and physics
 * units, collision filtering, and finding and removing joints by type.
 */
using System.Collections.Generic;
using Box2D.XNA;
using Microsoft.Xna.Framework;
using Xunit;

namespace velralix.Tests
{
    public class PhysicsTests
    {
        //! Records what the contact listener passes to a body's user data
        private class Recorder : fgPhysCollisionCallback, fgPhysPostSolveCallback
        {
            public List<bool> Collisions = new List<bool>();
            public int PostSolves;
            public bool PostSolveAnswer = true;

            public void CollisionCallback(Contact contact, bool b_before)
            {
                Collisions.Add(b_before);
            }

            public bool PostSolveCallback(Contact contact, ref ContactImpulse impulse)
            {
                PostSolves++;
                return PostSolveAnswer;
            }
        }

        private static fgPhysCollisionFile _Level()
        {
            fgPhysCollisionFile file = new fgPhysCollisionFile();
            // The wall sits at x 2000, far from where the ball falls. The floor spans x 200 to 600
            // with its top at y 400, so its centre is at y 400 + 40/2 = 420.
            file.Rectangles.Add(new fgPhysCollisionRectangle { Name = "wall", Rect = new Rectangle(2000, 0, 40, 400) });
            file.Rectangles.Add(new fgPhysCollisionRectangle { Name = "floor", Rect = new Rectangle(200, 400, 400, 40) });
            file.RectangleZones.Add(new fgPhysCollisionRectangle { Name = "exit", Rect = new Rectangle(500, 300, 50, 100) });
            return file;
        }

        private static fgPhysDyna _Ball(Vector2 pos)
        {
            fgPhysDyna ball = new fgPhysDyna();
            ball.InitEllipse(1, 20, 20);
            // Made dynamic so that gravity moves it; InitRectangle alone leaves a body static.
            ball.BodyType = BodyType.Dynamic;
            ball.Position = pos;
            return ball;
        }

        [Fact]
        public void ABallFallsOntoACollisionFileFloorAndTheCallbacksHearOfIt()
        {
            fgPhysCollisionFile file = _Level();
            Recorder floor_data = new Recorder(), ball_data = new Recorder();
            List<fgPhysDyna> colls = TestGame.Run(() => file.InstanciateColls());
            // Starts at y 300, above the floor's top edge at y 400, so it falls straight onto the
            // floor.
            fgPhysDyna ball = TestGame.Run(() => _Ball(new Vector2(400, 300)));
            // colls keeps the order of Rectangles, so index 1 is the floor and index 0 is the
            // wall.
            colls[1].SetCollisionCallback(floor_data);
            ball.SetCollisionCallback(ball_data);
            Assert.Equal(420.0f, colls[1].Position.Y, 3);

            // Allows up to 120 frames, which is two seconds at 1/60 s, for the ball to land.
            for (int i = 0; i < 120 && !ball.HasTouchingContact; i++)
            {
                TestGame.Frame();
            }
            Assert.True(ball.HasTouchingContact);
            Assert.False(colls[0].HasTouchingContact);
            Vector2 point = Vector2.Zero;
            // The normal points up from the ball (y -1, since screen y grows downward). point
            // receives the contact point, which is on the floor's top edge at y 400. The floor's
            // own normal points the opposite way.
            Vector2 normal = ball.GetMostVerticalNormalFromTouchingContact(ref point);
            Assert.Equal(-1.0f, normal.Y, 3);
            Assert.Equal(400.0f, point.Y, 0);
            Assert.Equal(1.0f, colls[1].GetMostVerticalNormalFromTouchingContact().Y, 3);
            // A single call with true, the begin-contact event, on each body.
            Assert.Equal(new[] { true }, ball_data.Collisions);
            Assert.Equal(new[] { true }, floor_data.Collisions);

            // Post-solve: a false from body A skips body B.
            TestGame.Run(() =>
            {
                // A and B are taken in the contact's own fixture order. The listener calls A's
                // post-solve first and calls B's only when A returns true.
                Contact contact = ball.LowLevelBody.GetContactList().Contact;
                // The callback given to SetCollisionCallback is read back from the body's user
                // data.
                Recorder a = (Recorder)contact.GetFixtureA().GetBody().GetUserData();
                Recorder b = (Recorder)contact.GetFixtureB().GetBody().GetUserData();
                ContactImpulse impulse = new ContactImpulse();
                int a_before = a.PostSolves, b_before = b.PostSolves;
                a.PostSolveAnswer = false;
                new fgPhysContactListener().PostSolve(contact, ref impulse);
                Assert.Equal(a_before + 1, a.PostSolves);
                Assert.Equal(b_before, b.PostSolves);
                a.PostSolveAnswer = true;
                new fgPhysContactListener().PostSolve(contact, ref impulse);
                Assert.Equal(b_before + 1, b.PostSolves);
            });

            // Lifting the ball 300 units ends the contact within one frame. The end is reported
            // with false, and with no touching contact the normal is Vector2.Zero.
            ball.Position = new Vector2(400, 100);
            TestGame.Frame();
            Assert.False(ball.HasTouchingContact);
            Assert.Equal(Vector2.Zero, ball.GetMostVerticalNormalFromTouchingContact());
            Assert.Equal(new[] { true, false }, ball_data.Collisions);

            // An unknown zone name gives an all-zero Rectangle. FindCollIdByName returns the index
            // in Rectangles, or -1 for an unknown name.
            Assert.Equal(new Rectangle(500, 300, 50, 100), file.FindZoneByName("exit"));
            Assert.Equal(new Rectangle(0, 0, 0, 0), file.FindZoneByName("nowhere"));
            Assert.Equal(1, file.FindCollIdByName("floor"));
            Assert.Equal(-1, file.FindCollIdByName("nothing"));

            TestGame.Run(() =>
            {
                ball.Term();
                colls.ForEach(c => c.Term());
            });
            Assert.False(ball.IsInited);
        }

        [Fact]
        public void BodiesWorkInGameUnitsAndAFilterLetsABallThrough()
        {
            fgPhysDyna box = TestGame.Run(() =>
            {
                fgPhysDyna b = new fgPhysDyna();
                b.InitRectangle(0, 50, 50);
                return b;
            });
            // Position is in game units, and the physics body stores them divided by 25: (50, 100)
            // becomes (2, 4).
            box.Position = new Vector2(50, 100);
            Assert.Equal(new Vector2(2, 4), box.LowLevelBody.Position);
            Assert.Equal(BodyType.Static, box.BodyType);
            // Both point conversions work in game units: a local offset of (25, 0) from (50, 100)
            // is (75, 100), and the inverse maps (25, 100) back to (-25, 0).
            Assert.Equal(new Vector2(75, 100), box.GetWorldPoint(new Vector2(25, 0)));
            Assert.Equal(new Vector2(-25, 0), box.GetLocalPoint(new Vector2(25, 100)));

            // A 50x50 box is 2x2 physics units of density 1: mass 4.
            box.BodyType = BodyType.Dynamic;
            // The impulse of 100 game units is 4 physics units. Over mass 4 it gives 1 physics
            // unit per second, which reads back as 25 game units per second.
            box.ApplyImpulse(new Vector2(100, 0), box.Position);
            Assert.Equal(25.0f, box.LinearVelocity.X, 3);
            box.LinearVelocity = new Vector2(0, 50);
            Assert.Equal(new Vector2(0, 2), box.LowLevelBody.GetLinearVelocity());

            Vector2[] triangle = { new Vector2(0, 0), new Vector2(50, 0), new Vector2(0, 50) };
            fgPhysDyna poly = TestGame.Run(() =>
            {
                fgPhysDyna p = new fgPhysDyna();
                // InitPoly converts the given vertices in place. The check below sees triangle[1]
                // changed from (50, 0) to (2, 0).
                p.InitPoly(3, triangle);
                return p;
            });
            Assert.Equal(new Vector2(2, 0), triangle[1]);
            Assert.IsType<PolygonShape>(poly.GetShape());

            // A ball whose mask leaves out the floor's category falls through it.
            List<fgPhysDyna> colls = TestGame.Run(() => _Level().InstanciateColls());
            // At y 395 the 20-unit ball already overlaps the floor's top edge at 400. Without the
            // filter it would rest on the floor.
            fgPhysDyna ball = TestGame.Run(() => _Ball(new Vector2(400, 395)));
            ball.SetFilter(new Filter { categoryBits = 2, maskBits = 2 });
            TestGame.Frames(20);
            Assert.False(ball.HasTouchingContact);
            Assert.True(ball.Position.Y > 405);
            Assert.Equal(20.0f, ball.Size, 3);

            TestGame.Run(() =>
            {
                box.Term();
                poly.Term();
                ball.Term();
                colls.ForEach(c => c.Term());
            });
        }

        [Fact]
        public void JointsAreFoundAndRemovedByType()
        {
            // Placed at y -1000, far above the level's rectangles, so nothing else touches the
            // bodies while the joints are checked.
            fgPhysDyna a = TestGame.Run(() => _Ball(new Vector2(100, -1000)));
            fgPhysDyna b = TestGame.Run(() => _Ball(new Vector2(200, -1000)));
            fgPhysJoint revolute = new fgPhysJoint(), weld = new fgPhysJoint(), distance = new fgPhysJoint();
            TestGame.Run(() =>
            {
                revolute.InitRevolute(a, null, new Vector2(100, -1000), 2.0f);
                weld.InitWeld(a, b, new Vector2(150, -1000));
                distance.InitDistance(b, null, Vector2.Zero, Vector2.Zero);
            });

            Assert.IsType<RevoluteJoint>(revolute.GetRevoluteJoint());
            Assert.IsType<DistanceJoint>(distance.GetDistanceJoint());
            // GetJoint finds a joint on the body by type. Both bodies hold the weld,
            // JointType.Unknown matches some joint, and a type with no joint on the body gives
            // null.
            Assert.Same(revolute.Joint, a.GetJoint(JointType.Revolute));
            Assert.Same(weld.Joint, b.GetJoint(JointType.Weld));
            Assert.Null(a.GetJoint(JointType.Distance));
            Assert.NotNull(a.GetJoint(JointType.Unknown));

            // Removing the weld through a also detaches it from b, and a's revolute joint is left
            // untouched.
            a.RemoveJoint(JointType.Weld);
            Assert.Null(b.GetJoint(JointType.Weld));
            Assert.Same(revolute.Joint, a.GetJoint(JointType.Revolute));
            TestGame.Run(() =>
            {
                revolute.Term();
                distance.Term();
                a.Term();
                b.Term();
            });
            // The weld was removed and the other two joints were terminated, so the world has no
            // joints left.
            Assert.Null(fgPhys.Get.World.GetJointList());
        }
    }
}
