/*
 * Rule that creates features from height differences. It keeps input and output feature types, an
 * output attribute type, a height-difference value and a query, and stores them as XML child
 * elements. Run passes the rule itself to a CreateFeatureFromHeightDifference worker as its input
 * data, lets the worker build an input set from the given features, and wraps the creation of
 * features in one undo record.
 */
using System;
using System.Xml;
using Cyvovo.Core.Log;
using Cyvovo.Beldalio.Core.CoreObjectContext;

namespace Cyvovo.Beldalio.Core.AFP
{
	public class AFPCreateFeatFromDifferenceHeightRule : AFPCreateFeatureRule
	{
		public int InputFeatureTypeId
		{
			get;
			set;
		} = 1002001;

		public int ResultFeatureTypeId
		{
			get;
			set;
		} = 1002001;

		public int ResultAttributeTypeId
		{
			get;
			set;
		}

		public string QueryString
		{
			get;
			set;
		} = "";

		public double DifferenceHight
		{
			get;
			set;
		}

		public override string Tag
		{
			get;
			set;
		} = "AFPCreateFeatFromDifferenceHeightRule";

		public override void LoadFromXml(XmlElement thisObjectXml)
		{
			// An element that is absent or unreadable yields 0 here, not the 1002001 initial
			// value, so loading can overwrite those defaults with 0.
			this.InputFeatureTypeId = XmlUtils.GetChildNodeInt(thisObjectXml, "InputFeatureType", 0);
			this.ResultFeatureTypeId = XmlUtils.GetChildNodeInt(thisObjectXml, "OutputFeatureType", 0);
			this.ResultAttributeTypeId = XmlUtils.GetChildNodeInt(thisObjectXml, "OutputAttributeType", 0);
			// The element name "DifferenceHight" must match the one written in SaveToXml, or saved
			// values will not load back.
			this.DifferenceHight = XmlUtils.GetChildNodeDouble(thisObjectXml, "DifferenceHight", 0.0);
			this.QueryString = XmlUtils.GetChildNodeText(thisObjectXml, "Query");
		}

		public override void SaveToXml(XmlElement ruleNode)
		{
			XmlUtils.AddElementTo(ruleNode, "InputFeatureType", this.InputFeatureTypeId.ToString());
			XmlUtils.AddElementTo(ruleNode, "OutputFeatureType", this.ResultFeatureTypeId.ToString());
			XmlUtils.AddElementTo(ruleNode, "OutputAttributeType", this.ResultAttributeTypeId.ToString());
			XmlUtils.AddElementTo(ruleNode, "DifferenceHight", this.DifferenceHight.ToString());
			XmlUtils.AddElementTo(ruleNode, "Query", this.QueryString);
		}

		public override bool Run(QuadriModel model, DateTime startDate, QuadriFeatureSet fSet)
		{
			CreateFeatureFromHeightDifference createFeatureFromHeightDifference = new CreateFeatureFromHeightDifference();
			createFeatureFromHeightDifference.InputData = this;
			QuadriFeatureSet result = null;
			createFeatureFromHeightDifference.FeatureTypeId = this.FeatureTypeId;
			createFeatureFromHeightDifference.Description = this.Description;
			// A null input set skips feature creation entirely, leaving result null so Run reports
			// failure.
			AFPInputDataSet inData = createFeatureFromHeightDifference.CreateInputDataSet(fSet);
			if (inData != null)
			{
				QuadriModel quadriModel = inData.Model;
				try
				{
					// Begin and end bracket all changes made by CreateFeatures, so they form one
					// undoable step.
					quadriModel.UndoBeginRecordChanges("Automatic Feature Producer");
					result = createFeatureFromHeightDifference.CreateFeatures(inData, startDate);
				}
				finally
				{
					// Runs even when CreateFeatures throws, so the undo recording is always
					// closed.
					quadriModel.UndoEndRecordChanges();
				}
			}
			// Success means only that the worker returned a feature set, even an empty one.
			return result != null;
		}
	}
}
