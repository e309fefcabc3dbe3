namespace Eclr
{
    using System;
    //---------------
    /// <summary>
    /// attribute class ArrayShapeAttribute used to describe static multi dimensional arrays
    /// </summary>
    [Skip]
    [AttributeUsage(AttributeTargets.Field)]
    public class ArrayShapeAttribute : Attribute
    {
        /// <summary>
        /// creates one dimensional array shape
        /// </summary>
        /// <param name="l0">length dimension 0</param>
        public ArrayShapeAttribute(uint l0)
        {}
        /// <summary>
        /// creates two dimensional array shape
        /// </summary>
        /// <param name="l0">length dimension 0</param>
        /// <param name="l1">length dimension 1</param>
        public ArrayShapeAttribute(uint l0, uint l1)
        {}
        /// <summary>
        /// creates three dimensional array shape
        /// </summary>
        /// <param name="l0">length dimension 0</param>
        /// <param name="l1">length dimension 1</param>
        /// <param name="l2">length dimension 2</param>
        public ArrayShapeAttribute(uint l0, uint l1, uint l2)
        {}
        /// <summary>
        /// creates four dimensional array shape
        /// </summary>
        /// <param name="l0">length dimension 0</param>
        /// <param name="l1">length dimension 1</param>
        /// <param name="l2">length dimension 2</param>
        /// <param name="l3">length dimension 3</param>
        public ArrayShapeAttribute(uint l0, uint l1, uint l2, uint l3)
        {}
        /// <summary>
        /// creates five dimensional array shape
        /// </summary>
        /// <param name="l0">length dimension 0</param>
        /// <param name="l1">length dimension 1</param>
        /// <param name="l2">length dimension 2</param>
        /// <param name="l3">length dimension 3</param>
        /// <param name="l4">length dimension 4</param>
        public ArrayShapeAttribute(uint l0, uint l1, uint l2, uint l3, uint l4)
        {}
        /// <summary>
        /// creates six dimensional array shape
        /// </summary>
        /// <param name="l0">length dimension 0</param>
        /// <param name="l1">length dimension 1</param>
        /// <param name="l2">length dimension 2</param>
        /// <param name="l3">length dimension 3</param>
        /// <param name="l4">length dimension 4</param>
        /// <param name="l5">length dimension 5</param>
        public ArrayShapeAttribute(uint l0, uint l1, uint l2, uint l3, uint l4, uint l5)
        {}
        /// <summary>
        /// creates seven dimensional array shape
        /// </summary>
        /// <param name="l0">length dimension 0</param>
        /// <param name="l1">length dimension 1</param>
        /// <param name="l2">length dimension 2</param>
        /// <param name="l3">length dimension 3</param>
        /// <param name="l4">length dimension 4</param>
        /// <param name="l5">length dimension 5</param>
        /// <param name="l6">length dimension 6</param>
        public ArrayShapeAttribute(uint l0, uint l1, uint l2, uint l3, uint l4, uint l5, uint l6)
        {}
        /// <summary>
        /// creates eight dimensional array shape
        /// </summary>
        /// <param name="l0">length dimension 0</param>
        /// <param name="l1">length dimension 1</param>
        /// <param name="l2">length dimension 2</param>
        /// <param name="l3">length dimension 3</param>
        /// <param name="l4">length dimension 4</param>
        /// <param name="l5">length dimension 5</param>
        /// <param name="l6">length dimension 6</param>
        /// <param name="l7">length dimension 7</param>
        public ArrayShapeAttribute(uint l0, uint l1, uint l2, uint l3, uint l4, uint l5
            , uint l6, uint l7)
        {}
    }
}
