/*
 * Base class for versions stored as dotted strings, which default to 0.0.0.0. IsHigherOrEqualTo
 * compares two versions of the same concrete type part by part.
 */
using System;
using System.Linq;
using Lannera.VSPlugin.Core.Resources;

namespace Lannera.VSPlugin.Core.Source.Domain
{
    public abstract class ProductVersion
    {
        protected ProductVersion()
        {
            Version = "0.0.0.0";
        }

        public string Version { get; set; }

        public virtual bool IsHigherOrEqualTo(ProductVersion other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            // Versions of different concrete types are never compared.
            if (other.GetType() != GetType())
            {
                throw new InvalidOperationException(String.Format(Errors.ArgumentWrongType, "other"));
            }

            if (Version.Equals(other.Version))
            {
                return true;
            }

            var leftParts = Version.Split(new[] { "." }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
            while(leftParts.Count < 4)
            {
                leftParts.Add(0);
            }

            var rightParts = other.Version.Split(new[] { "." }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
            while (rightParts.Count < 4)
            {
                rightParts.Add(0);
            }

            for(var i = 0; i < 4; i++)
            {
                if (leftParts[i] > rightParts[i])
                {
                    return true;
                }

                if (leftParts[i] < rightParts[i])
                {
                    return false;
                }
            }

            return true;
        }
    }
}
