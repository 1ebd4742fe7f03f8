/*
 * Pulses the object's scale. Each frame the spline's current point becomes localScale, and the
 * spline runs through the starting scale, 1.1 times it and the start again, advancing by 2000 ×
 * deltaTime.
 */
using UnityEngine;

namespace ZENVOVIK
{
    public class ButtonScaler : MonoBehaviour
    {
        GenericSplineFunction spline;

        void Start()
        {
            spline = new GenericSplineFunction();
            spline.AddPoint(transform.localScale, false);
            spline.AddPoint(1.1f * transform.localScale, false);
            spline.AddPoint(transform.localScale, true);
        }

        void Update()
        {
            transform.localScale = spline.GetActualPoint();
            spline.Update(2000 * Time.deltaTime);
        }
    }
}
