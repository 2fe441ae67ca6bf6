/*
 * Turns a set of classification tasks into graph rules that set an attribute to each task's code,
 * using the shared generator GenerateActionFromFieldCodeSetTasks with callbacks. One callback
 * builds a modify_feature_action shape and fills in its rule. Another wraps the resulting action
 * document in an AFPGraphRule and adds it to a rule set, which is saved at the end.
 * SaveClassificationAsActions rebuilds the rule file tied to a model, while
 * Save1ClassificationPerRule adds to an existing set under a progress window.
 */
using System;
using Cyvovo.Core.Application;
using System.IO;

namespace Cyvovo.Beldalio.Core.AFP.Graphic
{
    public class AFPGenerateRuleFromClassfication
    {
        public static void SaveClassificationAsActions(QuadriModel model, int attributeToSet)
        {
            // The rule file is chosen from the model's file name without its extension, with no
            // second name part.
            string fullFileName = Graphic.AFPFileGraphRuleSet.GetFullFileName(Path.GetFileNameWithoutExtension(model.FileName), null);
            Graphic.AFPFileGraphRuleSet ruleSet = new Graphic.AFPFileGraphRuleSet(fullFileName);
            // Clearing before adding means the saved file holds only the rules generated by this
            // call.
            ruleSet.Rules.Clear();

            UI.SystemEditor.GraphicalQuery.GenerateActionFromFieldCodeSetTasks.SaveClassificationAsActions(
                model,
                (task, doc) =>
                {
                    Graphic.AFPGraphRule rule = new AFPGraphRule();
                    rule.Name = task.Name;
                    rule.Desc = task.Description;
                    rule.ActionDoc = doc;

                    ruleSet.Rules.Add(rule);

                },
                (taskSerializer, dia) =>
                {
                    UI.SystemEditor.GraphicalQuery.Shapes.ExternalActionShape shape = dia.CreateExternalAction("modify_feature_action");
                    // If no shape is created, act is null and null is returned; if the shape's
                    // object is not a modify-feature action, the shape is returned unconfigured.
                    AFPModifyFeatureAction act = shape?.ExternalActionObj as AFPModifyFeatureAction;
                    if (act != null)
                    {
                        string codeField = taskSerializer.Code;
                        AFPSetValueOnAttributesRule rule = act.Rule;
                        // Writes attributeToSet with feature type 0, a fixed value unlike the
                        // parameter used in Save1ClassificationPerRule.
                        rule.TargetFeatureTypeId = 0;
                        // One attribute rule per task: the attribute id given by the caller
                        // receives that task's code as its value.
                        rule.AttributeRules.Add(new AFPCreateFeatureAttributeRule() { TypeId = attributeToSet, Value = codeField, IsInc = false });
                    }
                    return shape;
                });

            ruleSet.Save();
        }

        public static void Save1ClassificationPerRule(QuadriTaskDefinition fieldCodeSetDef, Graphic.LazyLoadAFPFileGraphRuleSet lazyRuleSet, int atForCode, int ft)
        {
            // Nothing is cleared here, so the generated rules are added after whatever RuleSet
            // already holds.
            Graphic.AFPFileGraphRuleSet ruleSet = lazyRuleSet.RuleSet;

            ApplicationBase.Instance.ProgressManager.StartProgress(Cyvovo.Core.UI.Progress.ProgressFlags.Window | Cyvovo.Core.UI.Progress.ProgressFlags.CanCancel, item =>
            {
                UI.SystemEditor.GraphicalQuery.GenerateActionFromFieldCodeSetTasks.Save1ClassificationPerRule(
                    fieldCodeSetDef,
                    item,
                    dia => AFPGraphRuleView.RegisterActions(dia, (diagram, id, name, act) => diagram.RegisterExternalAction(id, name, act)),
                    (task, xmlDoc) =>
                    {
                        Graphic.AFPGraphRule rule = new AFPGraphRule();
                        // The task name goes through UniqueName against this same set, because
                        // rules already in it may share that name.
                        rule.Name = Graphic.AFPGraphRuleView.UniqueName(task.Name, ruleSet);
                        rule.ActionDoc = xmlDoc;

                        ruleSet.Rules.Add(rule);
                    }, (taskSerializer, dia) =>
                    {
                        UI.SystemEditor.GraphicalQuery.Shapes.ExternalActionShape shape = dia.CreateExternalAction("modify_feature_action");
                        AFPModifyFeatureAction act = shape?.ExternalActionObj as AFPModifyFeatureAction;

                        if (act != null)
                        {
                            string codeField = taskSerializer.Code;
                            AFPSetValueOnAttributesRule rule = act.Rule;
                            // Unlike SaveClassificationAsActions, the target feature type comes
                            // from ft, AppendToExisting is turned off and UpdateToAllFeatureType
                            // is turned on.
                            rule.TargetFeatureTypeId = ft;
                            rule.AppendToExisting = false;
                            rule.UpdateToAllFeatureType = true;
                            rule.AttributeRules.Add(new AFPCreateFeatureAttributeRule() { TypeId = atForCode, Value = codeField, IsInc = false });
                        }
                        return shape;

                    });
                return true;

            });

            ruleSet.Save();
        }

        protected static string ExtractValue(QuadriTaskDefinition task)
        {
            // The serializer must be initialised with the task before Code is read, and it is
            // uninitialised once the value has been copied out.
            Core.IO.FieldCodeTaskSerializer taskSerializer = new Core.IO.FieldCodeTaskSerializer();

            taskSerializer.Initialize(task);
            string code = taskSerializer.Code;
            taskSerializer.Uninitialize();

            return code;
        }

    }

}
