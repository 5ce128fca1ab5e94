/*
 * Chooses which of five thrusters fire for a movement direction and colours them all. Each call
 * turns every thruster off, then turns on those whose angle lies within 90 degrees of the
 * direction, with a force of one tenth of the direction's length. Start fills the list in a fixed
 * order and must run before any other call.
 */
using UnityEngine;

namespace Assets.Scripts.FX
{
    public class PropellantControl : MonoBehaviour
    {

        public Transform shipTransform;

        public Propellant back;
        public Propellant back_right;
        public Propellant back_left;
        public Propellant top_right;
        public Propellant top_left;

        public Color PropellantColor;

        /**
         * A cor atual do propelente. Esta variavel serve para fazer a interpolacao das cores (lerp), 
         * isso na classe cenario onde o fundo se transforma aos poucos 
         */
        public Color ActualColor { get; private set; }

        private Propellant[] propelantList = new Propellant[5];

        // Use this for initialization
        void Start()
        {
            propelantList[0] = back;
            propelantList[1] = back_left;
            propelantList[2] = back_right;
            propelantList[3] = top_left;
            propelantList[4] = top_right;

            SetPropellantColor(PropellantColor);
        }

        public void ActivePropellantFX(Vector2 direction)
        {

            // Vector2.Angle gives 0 to 180; the cross-product check below makes directions with a
            // negative x negative, so the range is -180 to 180.
            float direction_angle = Vector2.Angle(Vector2.up, direction);

            Vector3 cross = Vector3.Cross(Vector2.up, direction);

            if (cross.z > 0)
            {
                direction_angle = direction_angle * -1;
            }

            for (int i = 0; i < propelantList.Length; i++)
            {
                propelantList[i].DesactivePropellant();

                float angle_diff = Mathf.Abs(direction_angle - propelantList[i].angle);
                float angle_abs = Mathf.Abs(direction_angle);

                // The second test handles wrap-around near ±180. Example: a direction of -170 and
                // a thruster at 135 differ by 305, which is really 55 degrees apart, so the
                // thruster fires.
                if (angle_diff <= 90 || (angle_abs > 90 && angle_diff >= 270))
                {
                    // Example: a direction of length 5 keeps the thruster on for 0.5 seconds.
                    propelantList[i].ActivePropellant(direction.magnitude * 0.1f);
                }


            }

        }

        public void SetPropellantColor(Color color) {

            // White stands for the default colour, so passing it restores PropellantColor.
            if(color == Color.white) {
                color = PropellantColor;
            }

            ActualColor = color;

            foreach (Propellant p in propelantList) {
                p.GetComponent<SpriteRenderer>().color = color;
            }
        }
    }

}
