/*
 * Two methods that each take a list of strings; because they sit in the service namespace, both
 * are registered as routes.
 */
using System.Collections.Generic;

namespace SyraTec.Silverlight.Host.WCF
{
    public class testService
    {
        public List<int> mytestService(List<string> arr)
        {
            return null;
        }
        public List<char> mytestServiceaaa(List<string> arr)
        {
            return null;
        }
    }
}
