// Stand-in for the Box2D.XNA physics engine, which no registry serves: written from the project's callers.
namespace Box2D.XNA
{
    //! A link between two bodies, only kept in the world's list: it is not enforced.
    public abstract class Joint
    {
        private Body _body_a;
        private Body _body_b;
        private JointType _joint_type;
        internal Joint _next;

        internal Joint(JointDef def, JointType type)
        {
            _body_a = def.bodyA;
            _body_b = def.bodyB;
            _joint_type = type;
        }

        public JointType JointType
        {
            get { return _joint_type; }
        }

        //! The next joint in the world's list, or null.
        public Joint GetNext()
        {
            return _next;
        }

        public Body GetBodyA()
        {
            return _body_a;
        }

        public Body GetBodyB()
        {
            return _body_b;
        }
    }
}
