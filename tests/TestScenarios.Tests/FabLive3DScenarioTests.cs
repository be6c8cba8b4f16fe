/*
 * Tests FabLive3DScenario, which creates a FabLive3D entity and, on request, layers that each
 * carry filterable properties, appearance property behaviors and object representations. Each
 * per-layer count is either fixed by a NumberOf property or drawn between a Min and Max pair.
 * Setup fills in defaults for bounds that were not given and throws when a minimum is above its
 * maximum, naming the Min property in the message. Terminate and Unterminate take a flag that
 * cascades termination to the layers but not the other way.
 */
using System;
using System.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.FabLive;
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.Common.Base;

namespace TestScenarios.Tests
{
    [TestClass]
    public class FabLive3DScenarioTests
    {
        /// <summary>
        /// Counts the layer entity type's properties that refer to another entity type; these are
        /// the only kind used as filterable properties, so they cap how many a layer can get.
        /// </summary>
        private static int References(FabLive3DLayer layer)
        {
            return layer.LayerEntityType.Properties.Count(p => p.ReferenceType == ReferenceType.EntityType);
        }

        [TestMethod]
        public void SetupCreatesAFabLive3DWithoutLayers()
        {
            FabLive3DScenario scenario = new FabLive3DScenario();
            scenario.Setup();

            Assert.IsTrue(scenario.Entity.Id > 0);
            Assert.AreEqual(UniversalState.Active, scenario.Entity.UniversalState);
            StringAssert.StartsWith(scenario.Entity.Name, "Z_FabLive_");
            // When NumberOfLayers is not set, the layer collection stays null rather than empty.
            Assert.IsNull(scenario.Entity.FabLive3DLayers);
            scenario.TearDown();
        }

        [TestMethod]
        public void SetupCreatesLayersWithExplicitCounts()
        {
            FabLive3DScenario scenario = new FabLive3DScenario
            {
                NumberOfLayers = 2,
                IsToCreateLayerFilterableProperties = true,
                NumberOfLayerFilterableProperties = 1,
                IsToCreateLayerAppearancePropertyBehaviors = true,
                NumberOfLayerAppearancePropertyBehaviors = 2,
                IsToCreateLayerObjectRepresentations = true,
                NumberOfLayerObjectRepresentations = 1
            };
            scenario.Setup();

            Assert.AreEqual(2, scenario.Entity.FabLive3DLayers.Count);
            foreach (FabLive3DLayer layer in scenario.Entity.FabLive3DLayers)
            {
                Assert.IsTrue(layer.Id > 0);
                // Design colors are uppercase hex, for example "#1A2B3C".
                StringAssert.Matches(layer.DesignTimeColor, new System.Text.RegularExpressions.Regex("^#[0-9A-F]{6}$"));
                Assert.AreEqual(ReferenceType.EntityType, layer.LayerFilterableProperties.Single().EntityTypeProperty.ReferenceType);
                Assert.AreEqual(2, layer.AppearancePropertyBehaviors.Count);
                Assert.AreEqual(1, layer.ObjectRepresentations.Count);
                // Each representation's entity is an instance of a type named after the layer
                // entity type; its mesh has 20 vertices, and every face index lies in [0, 1), so
                // each one is 0.
                Assert.IsTrue(layer.ObjectRepresentations.All(r => r.Entity.GetType().Name == layer.LayerEntityType.Name && r.Mesh.Vertices.Count == 20 && r.Mesh.Faces.All(f => f >= 0 && f < 1)));
            }

            scenario.TearDown();
        }

        [TestMethod]
        public void SetupDrawsLayerCountsFromTheRangesOrTheirDefaults()
        {
            FabLive3DScenario scenario = new FabLive3DScenario
            {
                NumberOfLayers = 3,
                IsToCreateLayerFilterableProperties = true,
                MinNumberOfLayerFilterableProperties = 1,
                MaxNumberOfLayerFilterableProperties = 5,
                IsToCreateLayerAppearancePropertyBehaviors = true,
                MinNumberOfLayerAppearancePropertyBehaviors = 2,
                MaxNumberOfLayerAppearancePropertyBehaviors = 3,
                IsToCreateLayerObjectRepresentations = true
            };
            scenario.Setup();

            // A given bound is kept as set, while the unset object representation bounds are
            // filled with the defaults 2 and 20 during Setup.
            Assert.AreEqual(5, scenario.MaxNumberOfLayerFilterableProperties);
            Assert.AreEqual(2, scenario.MinNumberOfLayerObjectRepresentations);
            Assert.AreEqual(20, scenario.MaxNumberOfLayerObjectRepresentations);
            foreach (FabLive3DLayer layer in scenario.Entity.FabLive3DLayers)
            {
                // The upper check is the smaller of 5 and the reference count, because a layer
                // cannot get more filterable properties than it has reference properties.
                Assert.IsTrue(layer.LayerFilterableProperties.Count >= 1 && layer.LayerFilterableProperties.Count <= Math.Min(5, References(layer)));
                Assert.IsTrue(layer.AppearancePropertyBehaviors.Count >= 2 && layer.AppearancePropertyBehaviors.Count <= 3);
                Assert.IsTrue(layer.ObjectRepresentations.Count >= 2 && layer.ObjectRepresentations.Count <= 20);
            }

            scenario.TearDown();

            // With no bounds given at all, the count is still capped by the available reference
            // properties.
            FabLive3DScenario unbounded = new FabLive3DScenario { NumberOfLayers = 1, IsToCreateLayerFilterableProperties = true };
            unbounded.Setup();

            FabLive3DLayer only = unbounded.Entity.FabLive3DLayers.Single();
            Assert.IsTrue(only.LayerFilterableProperties.Count <= References(only));
            unbounded.TearDown();
        }

        [TestMethod]
        public void SetupRefusesAMinimumAboveTheMaximum()
        {
            // In each scenario the minimum of 2 is above the maximum of 1, for a different kind of
            // per-layer item.
            FabLive3DScenario filterable = new FabLive3DScenario { NumberOfLayers = 1, IsToCreateLayerFilterableProperties = true, MinNumberOfLayerFilterableProperties = 2, MaxNumberOfLayerFilterableProperties = 1 };
            FabLive3DScenario behaviors = new FabLive3DScenario { NumberOfLayers = 1, IsToCreateLayerAppearancePropertyBehaviors = true, MinNumberOfLayerAppearancePropertyBehaviors = 2, MaxNumberOfLayerAppearancePropertyBehaviors = 1 };
            FabLive3DScenario representations = new FabLive3DScenario { NumberOfLayers = 1, IsToCreateLayerObjectRepresentations = true, MinNumberOfLayerObjectRepresentations = 2, MaxNumberOfLayerObjectRepresentations = 1 };

            StringAssert.Contains(Assert.ThrowsException<Exception>(() => filterable.Setup()).Message, "MinNumberOfLayerFilterableProperties");
            StringAssert.Contains(Assert.ThrowsException<Exception>(() => behaviors.Setup()).Message, "MinNumberOfLayerAppearancePropertyBehaviors");
            StringAssert.Contains(Assert.ThrowsException<Exception>(() => representations.Setup()).Message, "MinNumberOfLayerObjectRepresentations");
        }

        [TestMethod]
        public void TerminateTakesTheLayersAlongAndUnterminateOnlyTheFabLive3D()
        {
            FabLive3DScenario scenario = new FabLive3DScenario { NumberOfLayers = 2 };
            scenario.Setup();

            // With the flag set, termination cascades to both layers.
            scenario.Terminate(true);

            Assert.AreEqual(UniversalState.Terminated, scenario.Entity.UniversalState);
            Assert.IsTrue(scenario.Entity.FabLive3DLayers.All(l => l.UniversalState == UniversalState.Terminated));

            // Unterminate restores only the FabLive3D; after Refresh reloads it, both layers are
            // still present but remain Terminated.
            scenario.Unterminate(true);
            scenario.Refresh();

            Assert.AreEqual(UniversalState.Active, scenario.Entity.UniversalState);
            Assert.AreEqual(2, scenario.Entity.FabLive3DLayers.Count);
            Assert.IsTrue(scenario.Entity.FabLive3DLayers.All(l => l.UniversalState == UniversalState.Terminated));
        }
    }
}
