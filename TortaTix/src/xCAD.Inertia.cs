/*
 * Reads one moment of inertia of a region after moving it by its centroid, then deletes the
 * region.
 */
namespace TortaTix
{
    public partial class xCAD
    {
        public double cadI(dynamic reg1, int axis)
        {
            double[] s1 = new double[3];
            double[] a1 = new double[3];
            double[] centroid = (double[])reg1.Centroid;
            s1[0] = centroid[0];
            s1[1] = centroid[1];

            // s1 holds only the centroid's x and y, and a1 stays all zeros.
            reg1.Move(s1, a1);
            double[] moments = (double[])reg1.MomentOfInertia;
            double e = moments[axis];
            // Index 1 is always kept, whatever axis selects.
            tmpIy = moments[1];
            // Callers must not use reg1 after this call.
            reg1.Delete();
            return e;
        }

    }
}
