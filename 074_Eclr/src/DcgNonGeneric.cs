/*
 * Base IDcgNonGeneric whose exported virtual hooks do nothing: Prolog returns true, and Change and
 * Epilog are empty.
 */
namespace Eclr
{
    using System;

    [Managed]
    public class DcgNonGeneric : IDcgNonGeneric
    {
        [Export]
        public virtual Boolean Prolog(Object o)
        {
            return true;
        }

        [Export]
        public virtual void Change(Object o)
        {
        }

        [Export]
        public virtual void Epilog(Object o)
        {
        }
    }
}
