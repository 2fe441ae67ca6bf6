/*
 * Checks the project facade of models opened from XML written to a temporary file: counts and
 * lookups, coordinate conversion, validation, and clean-up of incomplete features and deleted net
 * elements. Each test opens its own copy of ModelXml, and variants are made by replacing strings
 * in it.
 */
using System.Collections.Generic;
using System.IO;
using Cyvovo.Beldalio.Core;
using Cyvovo.Core.CoordinateOperations;
using Xunit;

namespace Beldalio.Tests
{
    public class ProjectTests
    {
        private const string ModelXml = @"<Model name='Roads' typeRegistry='7'>
  <FeatureType id='1' name='Road'>
    <AttributeType id='10' name='Width' valueType='Double'/>
  </FeatureType>
  <FeatureType id='2' name='Sign'/>
  <NetElement id='500'/>
  <NetElement id='501' deleted='true'/>
  <Feature id='100' type='1'><Value attribute='10'>5.5</Value><Point x='10' y='60' z='3'/><On netElement='500'/></Feature>
  <Feature id='101' type='1'><On netElement='501'/></Feature>
  <Feature id='102' type='2'/>
  <Task name='Survey'/>
</Model>";

        /// <summary>
        /// Each call writes to a new temporary file, so tests never share a model.
        /// </summary>
        internal static QuadriModel Open(string xml)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, xml);
            return Program.OpenModel(file);
        }

        [Fact]
        public void ProjectFacadeAnswersOnAnOpenedModel()
        {
            QuadriModel model = Open(ModelXml);
            QuadriProjectBase project = model.Project;

            // ModelXml has 2 feature types, 3 features, 1 task and type registry 7; type 1 has
            // features 100 and 101.
            Assert.Equal("Road", project.FeatureTypes[1].Name);
            Assert.Equal(2, project.FeatureTypes.Count);
            Assert.Equal(2, project.GetFeaturesByType(1, false).Count);
            Assert.Equal(2, project.GetFeatureItemFromId(102).FeatureTypeId);
            Assert.Null(project.GetFeatureItemFromId(999));
            Assert.Equal(3, project.GetFeatureCount());
            Assert.Equal(1, project.GetTaskCount());
            Assert.Equal(7, project.GetTypeRegistryId());
            Assert.True(project.ValidateDataSet(false, true));
        }

        [Fact]
        public void CoordinateOperationMovesFeaturesAndExtent()
        {
            QuadriProjectBase project = Open(ModelXml).Project;
            // The first operation found between the two reference systems is applied to every
            // feature.
            var operation = CoordinateOperationsManager.Instance().FindCoordinateOperations(new WorldReferenceSystem { ProjectedCrsId = 4326 }, new WorldReferenceSystem { ProjectedCrsId = 32632 })[0];

            Assert.Equal(3, project.TryCoordinateOperation(operation));
            Assert.Equal(555776.27, project.GetFeatureItemFromId(100).Points[0].X, 2);
            Assert.Equal(6651832.74, project.GetFeatureItemFromId(100).Points[0].Y, 2);
        }

        [Fact]
        public void StartWithoutFileGivesEmptyModel()
        {
            QuadriModel model = Program.OpenModel(null);

            Assert.Equal(0, model.Project.GetFeatureCount());
            Assert.Equal(0, model.Project.GetCompleteNetElementSet().Count);
        }

        [Fact]
        public void ValidationReportsBadValuesAndUnknownTypes()
        {
            // A value of wide in the Double attribute fails validation but is not fatal.
            QuadriProjectBase badValue = Open(ModelXml.Replace(">5.5<", ">wide<")).Project;
            Assert.False(badValue.ValidateDataSet(false, false, false, out bool fatal));
            Assert.False(fatal);

            // Pointing the sign at type 3, which is not defined, makes validation fail fatally;
            // removing incomplete objects drops that feature, leaving 2.
            QuadriProjectBase unknownType = Open(ModelXml.Replace("type='2'", "type='3'")).Project;
            Assert.False(unknownType.ValidateDataSet(false, false, false, out fatal));
            Assert.True(fatal);

            unknownType.Cleanup(QuadriProjectBase.QuadriProjectCleanupFlag.RemoveIncompletedObject, false);
            Assert.Equal(2, unknownType.GetFeatureCount());
        }

        [Fact]
        public void DeletedNetElementsAreFoundAndCleanedUp()
        {
            QuadriProjectBase project = Open(ModelXml).Project;

            // Feature 101 is on net element 501, the one marked deleted.
            QuadriFeatureSet connected = project.GetFeaturesConnectedToDeletedNetElements(out List<int> deleted);
            Assert.Equal(101, connected.GetItem(0).FeatureId);
            Assert.Equal(new List<int> { 501 }, deleted);

            // Limited to element 500, which is not deleted, the clean-up removes nothing and both
            // elements remain.
            project.Cleanup(QuadriProjectBase.QuadriProjectCleanupFlag.DeletedNetElements, false, null, new List<int> { 500 });
            Assert.Equal(2, project.GetCompleteNetElementSet().Count);

            // With no list, the deleted element 501 is removed and feature 101 loses its reference
            // to it.
            project.Cleanup(QuadriProjectBase.QuadriProjectCleanupFlag.DeletedNetElements, false, null, null);
            Assert.Equal(1, project.GetCompleteNetElementSet().Count);
            Assert.Equal(0, project.GetFeaturesConnectedToDeletedNetElements(out deleted).Count);
            Assert.Empty(project.GetFeatureItemFromId(101).NetElementIds);
        }
    }
}
