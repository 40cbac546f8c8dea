/*
 * Drags a Table to a new position with the editor's jig and offers a keyword that rescales it
 * during the drag. Sampler stores the cursor point in m_tempPoint, and Update moves the table's
 * Position there. Evaluate runs one Drag and returns true for every outcome except the scale
 * keyword, after which it returns false so the drag can be repeated. Scale holds the current
 * factor, which resize first undoes and then replaces.
 */
using System.Runtime.CompilerServices;

using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;

using ZWLibrary;

namespace ZWGIS
{
	public class TableJigMover : ZWLibrary.JigMover
	{
		public TableJigMover(Entity ent) 
			: base(ent)
		{
			Message = ZWGis_Text.Get("IDS_TableMover_Prompt");
		}

		/// <summary>
		/// New options are built on each access, and Sampler reads them for every sample. The
		/// keyword is shown in brackets after the prompt message and is also registered as the only
		/// keyword.
		/// </summary>
		public override JigPromptPointOptions options
		{
			get
			{
				JigPromptPointOptions opt = new JigPromptPointOptions();
				opt.BasePoint = Point3d.Origin;
				opt.UseBasePoint = true;
				opt.Message = Message;
				opt.UserInputControls = UserInputControls.GovernedByOrthoMode | UserInputControls.NullResponseAccepted | UserInputControls.Accept3dCoordinates | UserInputControls.AnyBlankTerminatesInput | UserInputControls.InitialBlankTerminatesInput | UserInputControls.GovernedByUCSDetect | UserInputControls.UseBasePointElevation;
				opt.SetMessageAndKeywords(Message + " [" + ZWGis_Text.Get("IDS_TableMover_ScaleKWord") + "]: ", ZWGis_Text.Get("IDS_TableMover_ScaleKWord"));

				return opt;
			}
		}

		/// <summary>
		/// Scale must hold the table's current nonzero factor before the keyword is used, because
		/// resize divides by it.
		/// </summary>
		public double Scale { get; set; }

		public override bool Evaluate()
		{
			PromptResult PR = Application.DocumentManager.MdiActiveDocument.Editor.Drag(this);
			// A null result prints InvalidInput and ends the drag like the other statuses.
			if (PR == null)
			{
				ZWPrinter.Print(ZwSoft.ZwCAD.Runtime.ErrorStatus.InvalidInput);
				return true;
			}

			switch (PR.Status)
			{
			case PromptStatus.Keyword:
				// A scale that is not given keeps the current one.
				double scale = askForScale();
				resize(scale);
				Scale = scale;
				// This is the only path that returns false, after the table has been rescaled
				// around the last sampled point.
				return false;
			case PromptStatus.Cancel:
				return true;
			case PromptStatus.Error:
				return true;
			case PromptStatus.OK:
				return true;
			default:
				return true;
			}
		}

		double askForScale()
		{
			Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
			var promtD = new PromptDoubleOptions(ZWGis_Text.Get("IDS_TableMover_NewScalePrompt"));
			var result = ed.GetDouble(promtD);
			// If the prompt is not OK, the current Scale is returned, so resize then applies a net
			// factor of 1.
			return result.Status == PromptStatus.OK ? result.Value : Scale;
		}

		void resize(double newSize)
		{
			Table t = Entity as Table;
			// The old scale is undone and the new one applied about the cursor point. For example,
			// with Scale 2 and newSize 3, the table is scaled by 0.5 and then by 3, for a net 1.5,
			// and ScaleFactors becomes 1.5.
			double reverseScale = 1 / Scale;
			ZwSoft.ZwCAD.Geometry.Matrix3d matrix1 = Matrix3d.Scaling(reverseScale, m_tempPoint);
			t.TransformBy(matrix1);
			ZwSoft.ZwCAD.Geometry.Matrix3d matrix2 = Matrix3d.Scaling(newSize, m_tempPoint);
			t.TransformBy(matrix2);
			t.ScaleFactors = new ZwSoft.ZwCAD.Geometry.Scale3d(reverseScale * newSize, reverseScale * newSize, reverseScale * newSize);
			t.GenerateLayout();
		}

		protected override bool Update()
		{
			(Entity as Table).Position = m_tempPoint;
			return true;
		}

		protected override SamplerStatus Sampler(JigPrompts prompts)
		{
			BlockReference entity = (BlockReference)Entity;
			PromptPointResult PR = prompts.AcquirePoint(options);
			if (PR.Status == PromptStatus.OK)
			{
				// An unchanged point returns NoChange, so the editor does not redraw.
				if (m_tempPoint == PR.Value)
				{
					return SamplerStatus.NoChange;
				}
				m_tempPoint = PR.Value;
				return SamplerStatus.OK;
			}
			else
			{
				return SamplerStatus.Cancel;
			}
		}
	}
}
