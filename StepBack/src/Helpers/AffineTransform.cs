/*
 * Applies 2D affine transforms to points and JsLine segments using 3×3 homogeneous matrices, with
 * each point treated as the column vector (x, y, 1). The *Matrix methods compose translation,
 * rotation and scaling into a stored matrix, which TransformPath, TransformPaths and
 * TransformCoords then apply. The *Line methods instead build a one-off matrix and pass it to
 * TransformPath as an override, so the stored matrix is left untouched.
 */
namespace StepBack.Helpers;

public class AffineTransform
{
    /// <summary>
    /// Starts as identity. Each *Matrix call right-multiplies into it, so the most recently added
    /// operation is the first one applied to a point.
    /// </summary>
    private double[,] matrix;

    public AffineTransform()
    {
        // Initialize the matrix to the identity matrix
        this.matrix = new double[,] {
            { 1, 0, 0 },
            { 0, 1, 0 },
            { 0, 0, 1 }
        };
    }

    public JsLine TranslateLine(double dx, double dy, JsLine line)
    {
        double[,] translationMatrix = new double[,] {
            { 1, 0, dx },
            { 0, 1, dy },
            { 0, 0, 1 }
        };
        return TransformPath(line, translationMatrix);
    }

    public void TranslateMatrix(double dx, double dy)
    {
        double[,] translationMatrix = new double[,] {
            { 1, 0, dx },
            { 0, 1, dy },
            { 0, 0, 1 }
        };
        // Right multiplication: after TranslateMatrix(5, 0) and then ScaleMatrix(2, 2), the matrix
        // is T·S, so the point (1, 0) is first scaled to (2, 0) and then shifted to (7, 0).
        this.matrix = Multiply(this.matrix, translationMatrix);
    }

    public JsLine RotateLine(double angleInRadians, JsLine line)
    {
        double cosTheta = Math.Cos(angleInRadians);
        double sinTheta = Math.Sin(angleInRadians);
        // Counter-clockwise rotation in a y-up frame: an angle of π/2 maps (1, 0) to (0, 1). In
        // screen coordinates, where y grows downward, the same angle turns the line clockwise.
        double[,] rotationMatrix = new double[,] {
            { cosTheta, -sinTheta, 0 },
            { sinTheta, cosTheta, 0 },
            { 0, 0, 1 }
        };
        return TransformPath(line, rotationMatrix);
    }
    
    public void RotateMatrix(double angleInRadians)
    {
        double cosTheta = Math.Cos(angleInRadians);
        double sinTheta = Math.Sin(angleInRadians);
        double[,] rotationMatrix = new double[,] {
            { cosTheta, -sinTheta, 0 },
            { sinTheta, cosTheta, 0 },
            { 0, 0, 1 }
        };
        this.matrix = Multiply(this.matrix, rotationMatrix);
    }

    public JsLine ScaleLine(double sx, double sy, JsLine line)
    {
        double[,] scalingMatrix = new double[,]
        {
        { sx, 0, 0 },
        { 0, sy, 0 },
        { 0, 0, 1 }
        };
        return TransformPath(line, scalingMatrix);
    }

    public void ScaleMatrix(double sx, double sy)
    {
        double[,] scalingMatrix = new double[,]
        {
        { sx, 0, 0 },
        { 0, sy, 0 },
        { 0, 0, 1 }
        };
        this.matrix = Multiply(this.matrix, scalingMatrix);
    }

    /// <summary>
    /// Plain 3×3 matrix product a·b. Neither input is changed, and the result is a new array.
    /// </summary>
    private double[,] Multiply(double[,] a, double[,] b)
    {
        double[,] result = new double[3, 3];

        for (int row = 0; row < 3; row++)
        {
            for (int col = 0; col < 3; col++)
            {
                result[row, col] = 0;
                for (int inner = 0; inner < 3; inner++)
                {
                    result[row, col] += a[row, inner] * b[inner, col];
                }
            }
        }

        return result;
    }

    public JsLine TransformPath(JsLine path, double[,] matrixOverride = null)
    {
        double[,] m = this.matrix;
        if (matrixOverride != null) m = matrixOverride;

        // Only the top two rows of m are read. The bottom row is taken to be (0, 0, 1), so no
        // perspective division happens.
        double x1 = path.X1, y1 = path.Y1;
        double x1Prime = m[0, 0] * x1 + m[0, 1] * y1 + m[0, 2];
        double y1Prime = m[1, 0] * x1 + m[1, 1] * y1 + m[1, 2];

        double x2 = path.X2, y2 = path.Y2;
        double x2Prime = m[0, 0] * x2 + m[0, 1] * y2 + m[0, 2];
        double y2Prime = m[1, 0] * x2 + m[1, 1] * y2 + m[1, 2];

        return new JsLine(x1Prime,y1Prime, x2Prime,y2Prime);
    }

    public (double x1, double y1) TransformCoords(double x1, double y1)
    {
        double[,] m = this.matrix;

        double xPrime = m[0, 0] * x1 + m[0, 1] * y1 + m[0, 2];
        double yPrime = m[1, 0] * x1 + m[1, 1] * y1 + m[1, 2];

        return (xPrime, yPrime);
    }

    public List<JsLine> TransformPaths(List<JsLine> paths)
    {
        var newPaths = new List<JsLine>();
        // Each segment goes through the stored matrix. TransformPath builds a new JsLine, so the
        // input list and its lines are not changed.
        foreach (var path in paths) newPaths.Add(TransformPath(path));
        return newPaths;
    }
}
