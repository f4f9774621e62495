/*
 * Computes section properties of a region: cadWS centres it at the origin, derives inertia and
 * moduli from its bounding box, then clips away halves to get first moments of the parts above the
 * x axis and right of the y axis. cadI returns one centroidal moment. Both delete the region
 * passed in.
 */
using System;

namespace wcad
{
	public partial class webcad
	{
		public void cadWS(dynamic reg1, double ixVal)
		{
			dynamic mdspace = AcadDoc.ModelSpace;
			double[] centroid = (double[])reg1.Centroid;
			double[] centroidPoint = new double[3] { centroid[0], centroid[1], 0.0 };
			double[] origin = new double[3]{ 0, 0, 0};

			// Moving first makes the bounding box relative to the centroid, so the xz1 values are
			// negative distances to the extreme fibres.
			reg1.Move(centroidPoint, origin);
			double[] syy = (double[])reg1.MomentOfInertia;
			object min, max;
			reg1.GetBoundingBox(out min, out max);
			double[] xz1 = (double[])(min);
			double[] xz2 = (double[])(max);
			valIy = Math.Round((syy[1] / 10000), 3);
			valWx1 = Math.Round(ixVal / (Math.Abs(xz1[1]) / 10), 3);
			valWx2 = Math.Round(ixVal / (Math.Abs(xz2[1]) / 10), 3);
			valWy2 = Math.Round((syy[1] / (Math.Abs(xz1[0])) / 1000), 3);
			valWy1 = Math.Round((syy[1] / (Math.Abs(xz2[0])) / 1000), 3);

			// Copied before any subtraction, so the second clip starts from the whole section.
			dynamic zzjx = reg1.Copy();

			// Covers everything below the x axis with 1 unit of margin; subtracting it (mode 2)
			// leaves only the upper part.
			double[] pp_wkbd = new double[10]// 外框宽度
			{
				xz1[0]-1,0,
				xz2[0]+1,0,
				xz2[0]+1,xz1[1]-1,
				xz1[0]-1,xz1[1]-1,
				xz1[0]-1,0
			};

			dynamic xb = mdspace.AddLightWeightPolyline(pp_wkbd);
			stdole.IDispatch[] curve1 = new stdole.IDispatch[1];
			curve1[0] = xb;
			object[] t = (object[])mdspace.AddRegion(curve1);

			xb.Delete();

			dynamic xf_wk = t[0];
			reg1.Boolean(2, xf_wk);//外框

			double[] syxbd2 = (double[])reg1.Centroid;
			valSx = Math.Round(reg1.Area * syxbd2[1] / 1000, 3);

			// Covers everything left of the y axis, so subtracting leaves the part where x is at
			// least zero.
			double[] pp_zkbd = new double[10]//中框宽度
			{
				xz1[0]-1,xz1[1]-1,//A2
				xz1[0]-1,xz2[1]+1,//A3
				0.0,xz2[1]+1,//A4
				0.0,xz1[1]-1,//A5
				xz1[0]-1,xz1[1]-1//A6
			};

			dynamic zk = mdspace.AddLightWeightPolyline(pp_zkbd);
			stdole.IDispatch[] curve2 = new stdole.IDispatch[1];
			curve2[0] = zk;
			object[] t2 = (object[])mdspace.AddRegion(curve2);

			zk.Delete();

			dynamic zf_wk = t2[0];
			zzjx.Boolean(2, zf_wk);//减去中框

			double[] syxbd3 = (double[])zzjx.Centroid;
			valSy = Math.Round(zzjx.Area * syxbd3[0] / 1000, 3);

			reg1.Delete();
			zzjx.Delete();
		}

		public double cadI(dynamic reg1, int axis)
		{
			double[] centroid = (double[])reg1.Centroid;
			// Moving the centroid to the origin makes the inertia read next centroidal.
			reg1.Move(new double[3] { centroid[0], centroid[1], 0 }, new double[3]);
			double[] moments = (double[])reg1.MomentOfInertia;
			// Index 1 is kept whatever axis selects.
			tmpIy = moments[1];
			reg1.Delete();
			return moments[axis];
		}
	}
}
