/*
 * Known environments keyed by EnvironmentType, plus the currently selected one, held in
 * EnvironmentConfig through a ModelValue.
 */
using System.Collections.Generic;

namespace Mobile.Common.Model.Config.Environment
{
    public class AvailableEnvironmentConfig : ModelNotifier<AvailableEnvironmentConfig>
    {
        /// <summary>
        /// Current is compared field by field, but All uses the dictionary's reference Equals. Two
        /// separately built objects with identical entries therefore compare unequal, and a null
        /// Current or All here gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool equals = false;
            if (Current != null && All != null)
            {
                var info = obj as AvailableEnvironmentConfig;
                bool currentEqual = Current.Equals(info?.Current);
                bool allEqual = All.Equals(info?.All);

                equals = currentEqual && allEqual;
            }

            return equals;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public IDictionary<EnvironmentType, EnvironmentInfo> All = new Dictionary<EnvironmentType, EnvironmentInfo>();
        public EnvironmentInfo Current = new EnvironmentInfo();
    }
}
