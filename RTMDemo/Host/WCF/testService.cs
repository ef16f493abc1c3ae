/*
 * Both methods ignore their list argument and return null, which the handler writes out as JSON
 * null.
 */
using System.Collections.Generic;
using RTMDemo.Model;

namespace RTMDemo.Host.WCF
{
    public class testService
    {
        public List<int> mytestService(List<string> arr) {
            return null;
        }
        public List<char> mytestServiceaaa(List<string> arr)
        {
            return null;
        
        }
    }
}
