using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.Collections;
using EnvDTE;
using System.ComponentModel.Design;
using System.Resources;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Root-level report serializer: resets the shared master-report queue before loading and adds
	/// a MasterReport assignment while saving.
	/// </summary>
	public class ReportCodeDomSerializer : CodeDomSerializer
	{
        internal static string MasterReportPropertyName = "MasterReport";

		public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
		{
			CodeDomSerializer baseSerializer = GetBaseSerializer(manager);

			if (ActiveReport3.CurrentMasterReportQueue == null)
				ActiveReport3.CurrentMasterReportQueue = new Queue();

			// We have to clear the queue here, so that the pagenumbers are being built correctly.
			// Otherwise the serializer will add them again to the end of the queue, which leads to a two-times pagecount.
			ActiveReport3.CurrentMasterReportQueue.Clear();

			object baseDeserializer = baseSerializer.Deserialize(manager, codeObject);

			return baseDeserializer;
		}

		public override object Serialize(IDesignerSerializationManager manager, object value)
		{
			CodeDomSerializer baseSerializer = GetBaseSerializer(manager);
			object codeObject = baseSerializer.Serialize(manager, value);

			// add a MasterReport property expression for nested reports
			if (codeObject is CodeStatementCollection && (value as ActiveReport3).IsSerializing)
			{
				bool propertyExists = false;
				CodeStatementCollection csc = codeObject as CodeStatementCollection;

				foreach (CodeStatement current in csc)
				{
					if (current is CodeAssignStatement)
					{
						CodeAssignStatement assignment = current as CodeAssignStatement;

						if (assignment.Left is CodePropertyReferenceExpression &&
							((assignment.Left as CodePropertyReferenceExpression).PropertyName == MasterReportPropertyName))
						{
							propertyExists = true;
							break;
						}
					}
				}

				// The assignment is added only once, so repeated saves do not duplicate it.
				if (!propertyExists)
				{
					CodeAssignStatement newToplevelReportAssignment = new CodeAssignStatement(
						new CodePropertyReferenceExpression(
						base.SerializeToExpression(manager, value), MasterReportPropertyName),
							new CodePrimitiveExpression((value as ActiveReport3).MasterReport));
					// Insert at position 4, or at the end when the collection holds fewer than four
					// statements.
					csc.Insert(csc.Count < 4 ? csc.Count : 4, newToplevelReportAssignment);
				}

			}

			return codeObject;
		}

		private CodeDomSerializer GetBaseSerializer(IDesignerSerializationManager manager)
		{
			return (CodeDomSerializer)manager.GetSerializer(typeof(Component), typeof(CodeDomSerializer));
		}
	}
}
