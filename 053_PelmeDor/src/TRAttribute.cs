/*
 * Assembly-level marker, allowed several times per assembly, that names one or more resource types
 * and the factory type serving them. TRFactoryManagerImpl reads it from each plug-in assembly.
 */
namespace PelmeDor
{
    using System;

    /// <summary>
    /// 远程资源标签
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
    public class TRAttribute : Attribute
    {
        private string[] __NameArray;

        private Type __Type;

        /// <summary>
        /// 名称列表
        /// </summary>
        public string[] Names
        {
            get { return __NameArray; }
            set { __NameArray = value; }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            // Returns the first entry of Names, or null when Names is unset or empty.
            get
            {
                if (__NameArray != null)
                {
                    if (__NameArray.Length > 0)
                    { return __NameArray[0]; }
                }
                return null;
            }
            set
            {
                // Replaces the whole list: with Names {"A","B"}, setting Name to "C" leaves Names
                // as {"C"}.
                __NameArray = new string[] { value };
            }
        }

        /// <summary>
        /// 类型
        /// </summary>
        public Type Type
        {
            get { return __Type; }
            set { __Type = value; }
        }
    }
}
