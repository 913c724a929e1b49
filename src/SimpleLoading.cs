/*
 * Spins a loading icon clockwise at rotateSpeed degrees per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleLoading : MonoBehaviour
{
    public float rotateSpeed = 200f;
    private RectTransform rectComponent;
    private Image imageComp;
    private void Start()
    {
        rectComponent = GetComponent<RectTransform>();
        imageComp = rectComponent.GetComponent<Image>();
    }

    private void Update()
    {
        // A negative z angle turns clockwise, and Time.deltaTime keeps the speed frame-rate
        // independent: 200 × 0.02 s gives 4 degrees in that frame.
        rectComponent.Rotate(0f, 0f, -rotateSpeed * Time.deltaTime);
    }



}
