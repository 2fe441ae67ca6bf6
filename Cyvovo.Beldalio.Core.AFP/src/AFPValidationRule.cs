/*
 * Validation rule that writes a user-log entry for each current feature in a set. Run may replace
 * the given set with the result of the stored XML query, or with the whole project when that query
 * does not parse. For each feature it fills placeholders in ErrorMessage and logs the text at the
 * severity set by Level. Only Level is saved to XML and loaded back, as a "level" attribute.
 */
using System;
using System.Xml;
using Cyvovo.Core.Application;
using Cyvovo.Core.Log;
using Cyvovo.Core.Model;
using Cyvovo.Core.Query;
using Cyvovo.Core.Resources;
using Cyvovo.Core.Selection;
using Cyvovo.Beldalio.Core.CoreObjectContext;

namespace Cyvovo.Beldalio.Core.AFP
{
	public class AFPValidationRule : AFPRuleBase
	{
		public string Name
		{
			get;
			set;
		} = "";

		public string Description
		{
			get;
			set;
		} = "";

		public string ErrorMessage
		{
			get;
			set;
		} = "";

		public string QueryString
		{
			get;
			set;
		} = "";

		public AFPValidationRuleLevel Level
		{
			get;
			set;
		} = AFPValidationRuleLevel.Error;

		public bool IsReadOnly
		{
			get;
			set;
		}

		public string Guid
		{
			get;
			set;
		} = "";

		public QuadriBaseQuery FeatureQuery
		{
			get;
			set;
		}

		public virtual string Tag
		{
			get;
			set;
		} = "AFPValidationRule";

		public AFPRuleType RuleType
		{
			get
			{
				return AFPRuleType.Validation;
			}
		}

		public AFPValidationRule()
		{
			// Each new rule gets a fresh GUID, so two rules built in a row never share one.
			this.Guid = System.Guid.NewGuid().ToString();
		}

		public virtual bool Run(QuadriModel model, DateTime startDate, QuadriFeatureSet fSet)
		{
			// A non-empty QueryString always overrides the fSet argument passed in.
			if (!string.IsNullOrEmpty(this.QueryString))
			{
				QuadriFeatureQuery quadriFeatureQuery = QuadriFeatureQuery.CreateFromXml(this.QueryString);
				if (quadriFeatureQuery == null)
				{
					fSet = model.Project.GetCompleteFeatureSet();
				}
				else
				{
					fSet = model.Project.GetFeatures(quadriFeatureQuery, true);
				}
			}
			// A null set counts as failure, while an empty set below counts as success.
			if (fSet == null)
			{
				return false;
			}
			QuadriObjectSet selection = null;
			IUserLog userLogger = ApplicationBase.GetUserLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
			QuadriFeatureSet quadriFeatureSet = fSet;
			if (quadriFeatureSet.Count == 0)
			{
				return true;
			}
			for (int i = 0; i < quadriFeatureSet.Count; i++)
			{
				QuadriFeatureItem item = quadriFeatureSet.GetItem(i);
				if (item != null && (selection == null || selection.ContainsItem(item)))
				{
					// Features with an end date are old versions and are skipped, so only
					// open-ended versions are reported.
					if (!item.VersionEndDate.HasValue)
					{
						string message = this.ErrorMessage;
						// Each placeholder is replaced at every place it occurs, for example
						// "#FEATURE_NAME# (#FEATURE_ID#)" becomes "Wall (17)" for a feature named
						// Wall with id 17.
						message = message.Replace("#OBJECT_NAME#", ApplicationBase.Instance.ObjectInfoProvider.GetObjectName(item));
						message = message.Replace("#FEATURE_NAME#", item.Name);
						message = message.Replace("#FEATURE_TYPE_NAME#", item.FeatureTypeName);
						message = message.Replace("#FEATURE_TYPE#", item.FeatureTypeId.ToString());
						message = message.Replace("#FEATURE_ID#", item.FeatureId.ToString());
						this.DumpError(userLogger, message, item);
					}
				}
			}
			return true;
		}

		protected void DumpError(IUserLog log, string message, object item)
		{
			UserLogItem item2 = new UserLogItem(2147483647, message)
			{
				Item = item
			};
			// A Level value outside the four cases logs nothing at all.
			switch (this.Level)
			{
			case AFPValidationRuleLevel.Information:
				log.Info(item2);
				return;
			case AFPValidationRuleLevel.Warning:
				log.Warn(item2);
				return;
			case AFPValidationRuleLevel.Error:
				log.Error(item2);
				return;
			case AFPValidationRuleLevel.Fatal:
				log.Fatal(item2);
				return;
			default:
				return;
			}
		}

		public virtual void LoadFromXml(XmlElement thisObjectXml)
		{
			AFPValidationRuleLevel level;
			// Enum.TryParse is case-sensitive here and also accepts numeric strings, so "7" can
			// parse to a level with no case; a missing or unreadable attribute falls back to
			// Error.
			if (System.Enum.TryParse<AFPValidationRuleLevel>(thisObjectXml.GetAttribute("level"), out level))
			{
				this.Level = level;
				return;
			}
			this.Level = AFPValidationRuleLevel.Error;
		}

		public virtual void SaveToXml(XmlElement thisObjectXml)
		{
			thisObjectXml.SetAttribute("level", this.Level.ToString());
		}
	}
}
