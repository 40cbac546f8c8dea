/*
 * Changes the active editor view to fit a box, a scale or a center. The Extends overloads
 * transform world extents into eye coordinates and set the view's width, height and center from
 * them. Scale and Center instead queue ZOOM command strings. ByWindow picks model or paper extents
 * when no corners are given and widens the height to keep the view's aspect ratio.
 */
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.ApplicationServices;
using System;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.Geometry;
namespace ZWLibrary {
	public class Zoom {
		public static void Objects(ObjectIdCollection ids) => Extends(ids.GeometricExtents());
		/// <summary>
		/// The transaction argument is not used; the extents come from the ids alone.
		/// </summary>
		public static void Extends(ObjectIdCollection ids, Transaction tr) => Objects(ids);
		public static void Extends(Extents3d ext) {
			Editor edi = Application.DocumentManager.MdiActiveDocument.Editor;
			using(ViewTableRecord view=edi.GetCurrentView()) {
				ext.TransformBy(view.WorldToEye());
				// A box from (0,0) to (20,10) in eye coordinates gives width 20, height 10 and
				// center (10,5).
				view.Width=ext.MaxPoint.X-ext.MinPoint.X;
				view.Height=ext.MaxPoint.Y-ext.MinPoint.Y;
				view.CenterPoint=new Point2d(
					(ext.MaxPoint.X+ext.MinPoint.X)/2.0,
					(ext.MaxPoint.Y+ext.MinPoint.Y)/2.0);
				edi.SetCurrentView(view);
				}
			}
		public static void Extends() {
			Document doc=Application.DocumentManager.MdiActiveDocument;
			Extents3d ext=new Extents3d();
			Database db=HostApplicationServices.WorkingDatabase;
			// UpdateExt refreshes Extmin and Extmax before they are read below.
			db.UpdateExt(true);
			// Default extents hold the origin, so the box starts at Extmin.
			ext=new Extents3d(db.Extmin,db.Extmin);
			ext.AddPoint(db.Extmax);
			Editor edi = doc.Editor;
			using(ViewTableRecord view=edi.GetCurrentView()) {
				ext.TransformBy(view.WorldToEye());
				view.Width=ext.MaxPoint.X-ext.MinPoint.X;
				view.Height=ext.MaxPoint.Y-ext.MinPoint.Y;
				view.CenterPoint=new Point2d(
					(ext.MaxPoint.X+ext.MinPoint.X)/2.0,
					(ext.MaxPoint.Y+ext.MinPoint.Y)/2.0);
				edi.SetCurrentView(view);
				}
			}


		public static void Scale(double factor) {
			new CmdEcho();
			var format=new System.Globalization.NumberFormatInfo();
			format.NumberDecimalSeparator=".";
			// A dot separator and no group separator keep the number readable by the command line:
			// a factor of 2.5 becomes "_ZOOM _S 2.5x ".
			format.NumberDecimalDigits=new ZWVariable("LUPREC").GetAsInt();
			format.NumberGroupSeparator="";
			string s="_ZOOM _S "+factor.ToString(format)+"x ";
			Application.DocumentManager.MdiActiveDocument.SendStringToExecute(s,true,false,true);
			}

		public static void Center(Point3d center) {
			CmdEcho eco=new CmdEcho();
			eco.Off();
			var format=new System.Globalization.NumberFormatInfo();
			format.NumberDecimalSeparator=".";
			format.NumberDecimalDigits=new ZWVariable("LUPREC").GetAsInt();
			format.NumberGroupSeparator="";
			// A center of (3.5,-2) yields "_ZOOM _c 3.5,-2  "; Z is dropped.
			string s="_ZOOM _c "+center.X.ToString(format)+","+center.Y.ToString(format)+"  ";
			Application.DocumentManager.MdiActiveDocument.SendStringToExecute(s,true,false,true);
			eco.Restore();
			}

		private static void ByWindow(Point3d pMin,
			Point3d pMax, Point3d pCenter, double dFactor) {
			Document doc = Application.DocumentManager.MdiActiveDocument;
			Database db = doc.Database;
			int nCurVport = Convert.ToInt32(Application.GetSystemVariable("CVPORT"));

			// get the extents of the current space when no points or 
			// only a pCenter (when pMin and pMax are equal to (0, 0, 0)) is specified ...
			Point3d point3d = new Point3d();
			// All-zero pMin and pMax mean no corners were given: tile mode and model viewports use
			// Extmin/Extmax, and CVPORT 1 with tile mode off uses Pextmin/Pextmax.
			if(db.TileMode==true){
				point3d = new Point3d();
				if(pMin.Equals(point3d))
				{
					point3d = new Point3d();
					if(pMax.Equals(point3d))
					{
						pMin = db.Extmin;
						pMax = db.Extmax;
					}
				}
			}else if(nCurVport==1){
				point3d = new Point3d();
				if(pMin.Equals(point3d))
				{
					point3d = new Point3d();
					if(pMax.Equals(point3d))
					{
						pMin = db.Pextmin;
						pMax = db.Pextmax;
					}
				}
			}else{
				point3d = new Point3d();
				if(pMin.Equals(point3d))
				{
					point3d = new Point3d();
					if(pMax.Equals(point3d))
					{
						pMin = db.Extmin;
						pMax = db.Extmax;
					}
				}
			}
			using(Transaction transaction=db.TransactionManager.StartTransaction()){
				using(ViewTableRecord view =doc.Editor.GetCurrentView()) {
					Matrix3d matWCS2DCS ;
					matWCS2DCS = Matrix3d.PlaneToWorld(view.ViewDirection);
					// The product maps view coordinates to world; its inverse, taken below, maps
					// the world box into view coordinates.
					matWCS2DCS = Matrix3d.Displacement((view.Target - Point3d.Origin)) * matWCS2DCS;
					matWCS2DCS = Matrix3d.Rotation(-view.ViewTwist, view.ViewDirection, view.Target) * matWCS2DCS;

					// A non-origin pCenter replaces the corners with a box of the current view
					// size around it.
					if (pCenter.DistanceTo(Point3d.Origin) != 0.0)
					{
						pMin = new Point3d(pCenter.X - (view.Width / 2.0),
							pCenter.Y - (view.Height / 2.0), 0.0);
						pMax = new Point3d((view.Width / 2.0) + pCenter.X,
							(view.Height / 2.0) + pCenter.Y, 0.0);
					}

					// A temporary Line's Bounds sorts the two corners into min and max, whatever
					// order they came in.
					using(Line line = new Line(pMin,pMax)) {
						Extents3d ext = new Extents3d(line.Bounds.Value.MinPoint, line.Bounds.Value.MaxPoint);
						double dViewRatio;
						double dWidth;
						double dHeight;
						Point2d NewCenter;

						dViewRatio = (view.Width / view.Height);
						matWCS2DCS = matWCS2DCS.Inverse();
						ext.TransformBy(matWCS2DCS);
						if(pCenter.DistanceTo(Point3d.Origin)!=0.0) {
							dWidth=view.Width; dHeight=view.Height;
							// pCenter is mapped into view coordinates only when dFactor is zero.
							if (dFactor == 0.0)
								pCenter = pCenter.TransformBy(matWCS2DCS);
							NewCenter = new Point2d(pCenter.X, pCenter.Y);
						} else {
							dWidth=ext.MaxPoint.X-ext.MinPoint.X;
							dHeight=ext.MaxPoint.Y-ext.MinPoint.Y;

							NewCenter=new Point2d(
							(ext.MaxPoint.X+ext.MinPoint.X)*0.5,
							(ext.MaxPoint.Y+ext.MinPoint.Y)*0.5);
						}
						// A box too wide for the view ratio gets a taller height: width 40 and
						// height 10 in a 2:1 view give height 20.
						if(dWidth>dHeight*dViewRatio)
							dHeight = dWidth/dViewRatio;

						// A zero factor leaves the size unchanged and only moves the center.
						if (dFactor != 0.0)
						{
							view.Height = dHeight * dFactor;
							view.Width = dWidth * dFactor;
						}
						view.CenterPoint = NewCenter;
						doc.Editor.SetCurrentView(view);
						}
					}
				transaction.Commit();
				}
			}

		}
	}
