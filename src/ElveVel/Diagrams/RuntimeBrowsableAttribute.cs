using System;

namespace ElveVel.Diagrams
{
    /// <summary>
    /// Marks the classes and properties that a PropertyGrid shows at run time, when its
    /// BrowsableAttributes holds RuntimeBrowsable(true); whatever lacks it counts as false.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public sealed class RuntimeBrowsableAttribute : Attribute
    {
        public static readonly RuntimeBrowsableAttribute Default = new RuntimeBrowsableAttribute(false);

        private bool browsable;

        public RuntimeBrowsableAttribute(bool browsable)
        {
            this.browsable = browsable;
        }

        public bool Browsable
        {
            get { return browsable; }
        }

        public override bool Equals(object obj)
        {
            return obj is RuntimeBrowsableAttribute && ((RuntimeBrowsableAttribute)obj).browsable == browsable;
        }

        public override int GetHashCode()
        {
            return browsable.GetHashCode();
        }

        public override bool IsDefaultAttribute()
        {
            return this.Equals(Default);
        }
    }
}
