/*
 * Lets UI buttons switch every water controller between several example materials and marks the
 * active one. Start colours each button by whether its material is the one the first controller
 * currently uses. OnButton swaps the material on all controllers and then reruns Start to
 * recolour. Update keeps the object turned away from the main camera, recomputing only when the
 * camera has moved.
 */
using PelraRo.FastWaterModel20;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

namespace PelraRo.FastWaterModel20
{
    [ExecuteInEditMode]
    public class FastWaterModel20ExampeMarker : MonoBehaviour
    {
        public Color ActiveColor;
        public Color PassiveColor;

        public AudioSource aud;

        public FastWaterModel20Compiler[] mats;
        public FastWaterModel20Controller[] contrs;
        public Image[] buttons;
        
        void Start()
        {
            if (!Application.isPlaying)
                return;
            // Buttons and materials pair by index, and only up to the shorter of the two arrays.
            for (int i = 0; i < Mathf.Min(buttons.Length, mats.Length); i++)
            {
                if(mats[i] == contrs[0].compiler)
                    buttons[i].color = ActiveColor;
                else
                    buttons[i].color = PassiveColor;
            }

        }

        private Vector3 oldCamPos;
        void Update()
        {
            if (!Camera.main)
                return;
            if (oldCamPos == Camera.main.transform.position)
                return;

            oldCamPos = Camera.main.transform.position;

            var dir = Camera.main.transform.position - transform.position;
            // Looking at the point mirrored through this object points its forward axis away from
            // the camera.
            transform.LookAt(transform.position - dir, Vector3.up);
        }

        public void OnButton(int button)
        {
            if (!Application.isPlaying)
                return;

            // Clicking the button of the material already active does nothing.
            if (buttons[button].color == ActiveColor)
                return;

            foreach (var contr in contrs)
            {
                contr.ReplaceMaterial(mats[button]);
            }

            Start();
        }
    }
}
