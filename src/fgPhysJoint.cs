/*
 * Wraps one Box2D.XNA joint between fgPhysDyna bodies, created in fgPhys.Get.World by an Init
 * method and destroyed by Term. Positions and anchors are multiplied by 0.04 before reaching the
 * world, so 100 becomes 4. Where the second body may be null, the world's ground body takes its
 * place. Each Init overwrites _joint, so a joint made earlier stays in the world unless Term ran
 * first.
 */
using Microsoft.Xna.Framework;
using Box2D.XNA;

namespace velralix
{
    public class fgPhysJoint
    {
        Joint _joint;

        public Joint Joint
        {
            get
            {
                return _joint;
            }
        }

        public fgPhysJoint()
        {
            
        }

        public void InitRevolute(fgPhysDyna b1, fgPhysDyna b2, Vector2 pos)
        {
            InitRevolute(b1, b2, pos, 0.0f);
        }

        /// <summary>
        /// The motor is enabled only for a non-zero speed, its torque capped at 10000; pos is a
        /// world point, scaled like the others.
        /// </summary>
        public void InitRevolute(fgPhysDyna b1, fgPhysDyna b2, Vector2 pos, float motor_speed)
        {
            RevoluteJointDef jointDef = new RevoluteJointDef();
            
            jointDef.Initialize(b1.Body, b2 == null ? fgPhys.Get.World.GroundBody : b2.Body, pos * 0.04f);
            
            if (motor_speed != 0)
            {
                jointDef.enableMotor = true;
                jointDef.motorSpeed = motor_speed;
                jointDef.maxMotorTorque = 10000.0f;
            }
            
            _joint = fgPhys.Get.World.CreateJoint(jointDef);
        }

        /// <summary>
        /// The cast throws InvalidCastException when the joint came from a different Init.
        /// </summary>
        public RevoluteJoint GetRevoluteJoint()
        {
            return (RevoluteJoint)_joint;
        }

        public DistanceJoint GetDistanceJoint()
        {
            return (DistanceJoint)_joint;
        }

        public void InitWeld(fgPhysDyna b1, fgPhysDyna b2, Vector2 pos)
        {
            WeldJointDef jointDef = new WeldJointDef();

            // Both bodies are needed here; this Init has no ground fallback.
            jointDef.Initialize(b1.Body, b2.Body, pos * 0.04f);
            
            _joint = fgPhys.Get.World.CreateJoint(jointDef);
        }

        public void InitDistance(fgPhysDyna b1, fgPhysDyna b2, Vector2 local1, Vector2 local2)
        {
            InitDistance(b1.Body, b2 == null ? fgPhys.Get.World.GroundBody : b2.Body, local1, local2);
        }

        /// <summary>
        /// Anchors are local to each body, and the rest length comes from their current world
        /// positions, so the joint keeps the separation the bodies have now: anchors landing at
        /// world (0,0) and (3,4) give length 5.
        /// </summary>
        public void InitDistance(Body b1, Body b2, Vector2 local1, Vector2 local2)
        {
            DistanceJointDef jointDef = new DistanceJointDef();
            jointDef.bodyA = b1;
            jointDef.bodyB = b2;
            jointDef.localAnchorA = local1 * 0.04f;
            jointDef.localAnchorB = local2 * 0.04f;

            Vector2 p1 = jointDef.bodyA.GetWorldPoint(jointDef.localAnchorA);
            Vector2 p2 = jointDef.bodyB.GetWorldPoint(jointDef.localAnchorB);
            Vector2 dp = p2 - p1;
            
            jointDef.length = dp.Length();
            // The two linked bodies still collide with each other.
            jointDef.collideConnected = true;
            
            _joint = fgPhys.Get.World.CreateJoint(jointDef);
        }

        /// <summary>
        /// Removes the joint from the world and drops the reference.
        /// </summary>
        public void Term()
        {
            fgPhys.Get.World.DestroyJoint(_joint);
            _joint = null;
        }
    }
}
