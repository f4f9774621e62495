/*
 * Computes section properties of a planar region in the open drawing and stores them in the
 * class's val fields. The region's centroid is moved to the origin. Iy and four section moduli
 * come from its moment of inertia and bounding box. Half-plane rectangles are then cut from the
 * region and from a copy to get the first moments Sx and Sy. The region passed in is deleted
 * before the method returns.
 */
using System;

namespace TortaTix
{
	public partial class xCAD
	{
		public void cadWS(dynamic reg1, double ixVal)
		{
			dynamic ModelSpace = AcadDoc.ModelSpace;
			double[] pMoveFrom = new double[3];
			double[] pMoveTo = new double[3];
			double[] CenterPoint = (double[])reg1.Centroid;
			pMoveFrom[0] = CenterPoint[0];
			pMoveFrom[1] = CenterPoint[1];
			pMoveFrom[2] = 0;
			pMoveTo[0] = 0;
			pMoveTo[1] = 0;
			pMoveTo[2] = 0;
			// Centring the region first makes the bounding-box coordinates distances from the
			// centroidal axes, which the modulus and cutting steps rely on.
			reg1.Move(pMoveFrom, pMoveTo);
			double[] Ixy = (double[])reg1.MomentOfInertia;
			object MinPoint = null;
			object MaxPoint = null;
			reg1.GetBoundingBox(out MinPoint, out MaxPoint);
			double[] MinsPoint = (double[])MinPoint;
			double[] MaxsPoint = (double[])MaxPoint;
			valIy = Math.Round(Ixy[1] / 10000d, 3);
			// Wx uses the supplied ixVal, not the region's own moment, with the lower and upper
			// fibre distances for Wx1 and Wx2.
			valWx1 = Math.Round(ixVal / (Math.Abs(MinsPoint[1]) / 10d), 3);
			valWx2 = Math.Round(ixVal / (Math.Abs(MaxsPoint[1]) / 10d), 3);
			valWy2 = Math.Round(Ixy[1] / Math.Abs(MinsPoint[0]) / 1000d, 3);
			valWy1 = Math.Round(Ixy[1] / Math.Abs(MaxsPoint[0]) / 1000d, 3);
			// The copy is taken before any cut, so the full section is kept for the Sy step.
			dynamic xReg = reg1.Copy();
			// The last vertex repeats the first, closing a rectangle that covers everything below
			// the x-axis, padded by 1.
			double[] xpoints2 = new double[10];
			xpoints2[0] = MinsPoint[0] - 1d;
			xpoints2[1] = 0;
			xpoints2[2] = MaxsPoint[0] + 1d;
			xpoints2[3] = 0;
			xpoints2[4] = MaxsPoint[0] + 1d;
			xpoints2[5] = MinsPoint[1] - 1d;
			xpoints2[6] = MinsPoint[0] - 1d;
			xpoints2[7] = MinsPoint[1] - 1d;
			xpoints2[8] = MinsPoint[0] - 1d;
			xpoints2[9] = 0;
			dynamic objmodelLine = ModelSpace.AddLightWeightPolyline(xpoints2);
			stdole.IDispatch[] objarrReg2 = new stdole.IDispatch[1];
			objarrReg2[0] = objmodelLine;
			object[] arrRegion = (object[])ModelSpace.AddRegion(objarrReg2);
			objmodelLine.Delete();
			dynamic regSub = arrRegion[0];
			// Boolean type 2 is subtraction, leaving the part above the centroid, so its area
			// times its centroid height gives Sx.
			reg1.Boolean(2, regSub);
			CenterPoint = (double[])reg1.Centroid;
			valSx = Math.Round(reg1.Area * CenterPoint[1] / 1000d, 3);
			// This rectangle covers the left side, where x is below zero.
			double[] xpoints3 = new double[10];
			xpoints3[0] = MinsPoint[0] - 1d;
			xpoints3[1] = MinsPoint[1] - 1d;
			xpoints3[2] = MinsPoint[0] - 1d;
			xpoints3[3] = MaxsPoint[1] + 1d;
			xpoints3[4] = 0;
			xpoints3[5] = MaxsPoint[1] + 1d;
			xpoints3[6] = 0;
			xpoints3[7] = MinsPoint[1] - 1d;
			xpoints3[8] = MinsPoint[0] - 1d;
			xpoints3[9] = MinsPoint[1] - 1d;
			objmodelLine = ModelSpace.AddLightWeightPolyline(xpoints3);
			stdole.IDispatch[] objarrReg3 = new stdole.IDispatch[1];
			objarrReg3[0] = objmodelLine;
			object[] arrRegion2 = (object[])ModelSpace.AddRegion(objarrReg3);
			objmodelLine.Delete();
			regSub = arrRegion2[0];
			xReg.Boolean(2, regSub);
			CenterPoint = (double[])xReg.Centroid;
			valSy = Math.Round(xReg.Area * CenterPoint[0] / 1000d, 3);
			reg1.Delete();
			xReg.Delete();
		}
	}
}
