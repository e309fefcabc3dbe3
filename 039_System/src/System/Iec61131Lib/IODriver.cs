using System;

namespace System.Iec61131Lib
{
    [Eclr.SkipAttribute]
    [AttributeUsage(AttributeTargets.Class)]
    public class IODriver : Attribute
    {
        private String name;

        /// <summary>
        /// Initializes a new instance of the <see cref="IODriver"/> class.
        /// </summary>
        public IODriver(String name)
        {
            this.name = name;
        }

        /// <summary>
        /// Gets the name for the iodriver.
        /// </summary>
        public string Name
        {
            get { return name; }
        }
    }

}
