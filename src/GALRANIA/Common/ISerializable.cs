using System;

namespace GALRANIA.Common
{
    /// <summary>
    /// Base interface for deserializing object instances.
    /// </summary>
    public interface ISerializable
    {
        /// <summary>
        /// The object's type ID.
        /// This doesn't change and must always return the same Guid.
        /// </summary>
        Guid TypeId { get; }

        /// <summary>
        /// The object's label.
        /// </summary>
        string Label { get; }

        /// <summary>
        /// Deserialize the object.
        /// </summary>
        ISerializable Deserialize(Deserializer reader);

        /// <summary>
        /// Serialize the object.
        /// </summary>
        void Serialize(Serializer writer);
    }
}
