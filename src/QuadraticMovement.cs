/*
 * Fits the curve y = a·x² + b·x + c, with a fixed a, through point1's position and Point2, then
 * samples it with GetPoint. GetCoefficients must run after both points are set and before
 * GetPoint, or b and c keep older values.
 */
using UnityEngine;

public class QuadraticMovement : MonoBehaviour
{
    [SerializeField]
    private Transform point1;
    public float a = -0.2f;
    private float b;
    private float c;
       
    public Transform Point1
    {
        get { return point1; }
        set { point1 = value; }
    }
    public Vector2 Point2 { get; set; }
    
    public Vector3 GetPoint(float x)
    {
        return new Vector3(x, ComputeQuadratic(a, b, c, x));
    }

    public void GetCoefficients()
    {
        Vector3 point1 = this.point1.position;

        float denumerator = point1.x - Point2.x;
        // Points sharing an x leave b and c unchanged.
        if (denumerator != 0)
        {
            b = (point1.y - Point2.y - a * (point1.x * point1.x - Point2.x * Point2.x)) / denumerator;
            c = point1.y - a * (point1.x * point1.x) - b * point1.x;
        }
    }

    private float ComputeQuadratic(float a, float b, float c, float x)
    {
        return a * x * x + b * x + c;
    }
}
