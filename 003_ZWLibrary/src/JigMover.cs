/*
 * Drags a block reference across the drawing. Evaluate stores the current UCS and hands the jig to
 * the editor, which repeatedly calls Sampler to read a cursor point and Update to move the block's
 * position there. The wrapped entity must be a BlockReference, because both callbacks cast to that
 * type.
 */
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.ApplicationServices;

namespace ZWLibrary {
	public class JigMover : EntityJig {
		protected Point3d m_tempPoint;
		protected static Matrix3d ucs;
		public double Angle { get; set; }
		public string Message { get; set; } = "";
		public JigMover(Entity ent ) : base(ent ) {
			}
		public virtual bool Evaluate() {
			Editor edi = Application.DocumentManager.MdiActiveDocument.Editor;
			ucs =edi.CurrentUserCoordinateSystem;
			PromptResult pr = edi.Drag(this );
			// A null result, or a drag that was not completed, yields false.
			if(pr == null) {
				ZWPrinter.Print(ErrorStatus.InvalidInput);
				return false;
				}
			return pr.Status == PromptStatus.OK;
		}
		protected override SamplerStatus Sampler(JigPrompts prompts) {
			var entity = (BlockReference)Entity;
			PromptPointResult ppr = prompts.AcquirePoint(options );
			if(ppr.Status==PromptStatus.OK) {
				// When the point is unchanged, NoChange is returned and Update is not called; any
				// status other than OK cancels the drag.
				if(m_tempPoint==ppr.Value) { return SamplerStatus.NoChange;} 
					else { m_tempPoint=ppr.Value;
				return SamplerStatus.OK; }
				} else { return SamplerStatus.Cancel;}
			}
		protected override bool Update() {
			(Entity as BlockReference).Position = m_tempPoint;
			return true;
			}
		public Entity GetEntity() {
			return Entity;
			}
		/// <summary>
		/// A new options object is built on every sample, with the origin as base point and the
		/// current Message as prompt.
		/// </summary>
		public virtual JigPromptPointOptions  options {
			get{
				var opt=new JigPromptPointOptions();
				opt.BasePoint=Point3d.Origin  ;
				opt.UseBasePoint=true;
				opt.Message=Message;
				opt.UserInputControls =
					UserInputControls.GovernedByOrthoMode
					| UserInputControls.NullResponseAccepted
					| UserInputControls.Accept3dCoordinates
					| UserInputControls.AnyBlankTerminatesInput
					| UserInputControls.InitialBlankTerminatesInput
					| UserInputControls.GovernedByUCSDetect
					| UserInputControls.UseBasePointElevation;
				return opt;
				}
			}
		}
	}
