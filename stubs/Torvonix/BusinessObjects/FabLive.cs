// Stand-in for the platform's SDK: FabLive areas, 3D FabLives and their layers.
namespace Torvonix.Foundation.Common.Base
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// A collection of objects of the platform.
    /// </summary>
    public class CoreBaseCollection : Collection<CoreBase>
    {
    }
}

namespace Torvonix.Foundation.BusinessObjects
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// A collection of entity types.
    /// </summary>
    public class EntityTypeCollection : Collection<EntityType>
    {
    }

    /// <summary>
    /// A FabLive area between two corners.
    /// </summary>
    public class FabLive : Entity
    {
        /// <summary>Gets or sets the upper left corner.</summary>
        public Location UpperLeftLocation { get; set; }

        /// <summary>Gets or sets the bottom right corner.</summary>
        public Location BottomRightLocation { get; set; }
    }

    /// <summary>
    /// A 3D FabLive with its layers.
    /// </summary>
    public class FabLive3D : Entity
    {
        /// <summary>Gets or sets the X of the upper left corner.</summary>
        public decimal UpperLeftLocationX { get; set; }

        /// <summary>Gets or sets the Y of the upper left corner.</summary>
        public decimal UpperLeftLocationY { get; set; }

        /// <summary>Gets or sets the Z of the upper left corner.</summary>
        public decimal UpperLeftLocationZ { get; set; }

        /// <summary>Gets or sets the X of the bottom right corner.</summary>
        public decimal BottomRightLocationX { get; set; }

        /// <summary>Gets or sets the Y of the bottom right corner.</summary>
        public decimal BottomRightLocationY { get; set; }

        /// <summary>Gets or sets the Z of the bottom right corner.</summary>
        public decimal BottomRightLocationZ { get; set; }

        /// <summary>Gets or sets whether the floor background is shown.</summary>
        public bool IsFloorBackgroundVisible { get; set; }

        /// <summary>Gets or sets whether only its owner sees it.</summary>
        public bool IsPrivate { get; set; }

        /// <summary>Gets or sets the layers.</summary>
        public FabLive3DLayerCollection FabLive3DLayers { get; set; }
    }

    /// <summary>
    /// A collection of 3D FabLives.
    /// </summary>
    public class FabLive3DCollection : Collection<FabLive3D>
    {
    }

    /// <summary>
    /// A layer of a 3D FabLive: the objects of one entity type.
    /// </summary>
    public class FabLive3DLayer : Entity
    {
        /// <summary>Gets or sets the entity type of its objects.</summary>
        public EntityType LayerEntityType { get; set; }

        /// <summary>Gets or sets the property whose value sets the objects' appearance.</summary>
        public EntityTypeProperty AppearanceProperty { get; set; }

        /// <summary>Gets or sets whether labels are shown.</summary>
        public bool AreLabelsVisible { get; set; }

        /// <summary>Gets or sets the color at design time.</summary>
        public string DesignTimeColor { get; set; }

        /// <summary>Gets or sets whether objects are placed automatically.</summary>
        public bool IsObjectPositioningAutomatic { get; set; }

        /// <summary>Gets or sets whether it is shown.</summary>
        public bool IsVisible { get; set; }

        /// <summary>Gets or sets the tooltip.</summary>
        public string Tooltip { get; set; }

        /// <summary>Gets or sets the properties its objects can be filtered by.</summary>
        public FabLive3DLayerFilterablePropertyCollection LayerFilterableProperties { get; set; }

        /// <summary>Gets or sets the appearance of each value of the appearance property.</summary>
        public FabLive3DLayerAppearancePropertyBehaviorCollection AppearancePropertyBehaviors { get; set; }

        /// <summary>Gets or sets the objects shown.</summary>
        public FabLive3DObjectRepresentationCollection ObjectRepresentations { get; set; }
    }

    /// <summary>
    /// A collection of layers.
    /// </summary>
    public class FabLive3DLayerCollection : List<FabLive3DLayer>
    {
    }

    /// <summary>
    /// A property that a layer's objects can be filtered by.
    /// </summary>
    public class FabLive3DLayerFilterableProperty : Entity
    {
        /// <summary>Gets or sets the property.</summary>
        public EntityTypeProperty EntityTypeProperty { get; set; }

        /// <summary>Gets or sets the reason of its state.</summary>
        public object MainStateModelStateReason { get; set; }
    }

    /// <summary>
    /// A collection of filterable properties.
    /// </summary>
    public class FabLive3DLayerFilterablePropertyCollection : Collection<FabLive3DLayerFilterableProperty>
    {
    }

    /// <summary>
    /// The appearance of a layer's objects whose appearance property holds a value.
    /// </summary>
    public class FabLive3DLayerAppearancePropertyBehavior : Entity
    {
        /// <summary>Gets or sets the value.</summary>
        public string PropertyValue { get; set; }

        /// <summary>Gets or sets the color.</summary>
        public string Color { get; set; }

        /// <summary>Gets or sets the blink rate.</summary>
        public double BlinkRate { get; set; }
    }

    /// <summary>
    /// A collection of appearance property behaviors.
    /// </summary>
    public class FabLive3DLayerAppearancePropertyBehaviorCollection : Collection<FabLive3DLayerAppearancePropertyBehavior>
    {
    }

    /// <summary>
    /// An object shown on a layer, with its place and mesh.
    /// </summary>
    public class FabLive3DObjectRepresentation : Entity
    {
        /// <summary>Gets or sets the object shown.</summary>
        public object Entity { get; set; }

        /// <summary>Gets or sets the color.</summary>
        public string Color { get; set; }

        /// <summary>Gets or sets the reason of its state.</summary>
        public object MainStateModelStateReason { get; set; }

        /// <summary>Gets or sets the X position.</summary>
        public decimal PositionX { get; set; }

        /// <summary>Gets or sets the Y position.</summary>
        public decimal PositionY { get; set; }

        /// <summary>Gets or sets the Z position.</summary>
        public decimal PositionZ { get; set; }

        /// <summary>Gets or sets the rotation about X.</summary>
        public decimal RotationX { get; set; }

        /// <summary>Gets or sets the rotation about Y.</summary>
        public decimal RotationY { get; set; }

        /// <summary>Gets or sets the rotation about Z.</summary>
        public decimal RotationZ { get; set; }

        /// <summary>Gets or sets the scale along X.</summary>
        public decimal ScaleX { get; set; }

        /// <summary>Gets or sets the scale along Y.</summary>
        public decimal ScaleY { get; set; }

        /// <summary>Gets or sets the scale along Z.</summary>
        public decimal ScaleZ { get; set; }

        /// <summary>Gets or sets the mesh.</summary>
        public FabLive3DMesh Mesh { get; set; }
    }

    /// <summary>
    /// A collection of object representations.
    /// </summary>
    public class FabLive3DObjectRepresentationCollection : Collection<FabLive3DObjectRepresentation>
    {
    }

    /// <summary>
    /// The mesh of an object representation.
    /// </summary>
    public class FabLive3DMesh : Entity
    {
        /// <summary>Gets or sets the reason of its state.</summary>
        public object MainStateModelStateReason { get; set; }

        /// <summary>Gets or sets the opacity.</summary>
        public decimal Opacity { get; set; }

        /// <summary>Gets or sets the faces.</summary>
        public List<decimal> Faces { get; set; }

        /// <summary>Gets or sets the normals.</summary>
        public List<decimal> Normals { get; set; }

        /// <summary>Gets or sets the vertices.</summary>
        public List<decimal> Vertices { get; set; }

        /// <summary>Gets or sets the texture coordinates.</summary>
        public List<decimal> TextureCoordinates { get; set; }
    }
}
