namespace TortaTix
{
    public partial class xCAD
    {
        public double cadI(dynamic reg1, int ii)//strT CadI.reg1/plane
        {
            double e = 0;
            tmpIy = 0;
            double[] s1 = new double[3];
            double[] a1 = new double[3];
            double[] centroid = (double[])reg1.Centroid;
            s1[0] = centroid[0];
            s1[1] = centroid[1];
            s1[2] = 0;
            a1[0] = 0;
            a1[1] = 0;
            a1[2] = 0;

            // Moving by the centroid-to-origin vector centres the region at the origin, so the
            // inertia read next is about centroidal axes.
            reg1.Move(s1, a1);
            double[] moments = (double[])reg1.MomentOfInertia;
            e = moments[ii];
            // Index 1 is always kept, whatever ii selects.
            tmpIy = moments[1];
            reg1.Delete();
            return e;
        }

    }
}
