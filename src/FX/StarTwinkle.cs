/*
 * Makes a star twinkle by easing its _TintColor between white and dark grey. Each frame moves the
 * tint part of the way toward the target at a rate of deltaTime * lerpTime. Once the tint matches
 * the target, the two colours swap and a new random rate is picked. Reading Renderer.material
 * gives each star its own material copy, so stars twinkle independently.
 */
using UnityEngine;

namespace Assets.Scripts.FX
{
    public class StarTwinkle : MonoBehaviour
    {

        Color colorA = Color.white;
        Color colorB = new Color(0.4f, 0.4f, 0.4f);

        float lerpTime;
        Color colorDestiny;
        Color colorNext;

        // Use this for initialization
        void Start()
        {
            colorDestiny = colorB;

            colorNext = colorA;

            // The integer overload excludes its maximum, so the rate is 60 to 109.
            lerpTime = Random.Range(60, 110);
            GetComponent<MeshRenderer>().sortingLayerName = "SecondLayer";
        }

        // Update is called once per frame
        void Update()
        {
            if (GetComponent<Renderer>().material.GetColor("_TintColor") == colorDestiny)
            {

                Color temp = colorDestiny;
                colorDestiny = colorNext;
                colorNext = temp;

                lerpTime = Random.Range(50, 80);
            } else { 
                GetComponent<Renderer>().material.SetColor("_TintColor", Color.Lerp(GetComponent<Renderer>().material.GetColor("_TintColor"), colorDestiny, Time.deltaTime * lerpTime));
            }
        }
    }
}
