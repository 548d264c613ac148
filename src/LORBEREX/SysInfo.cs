/*
 * GroupCount holds one public integer count set by either constructor; TagCount only forwards
 * constructors; States declares nothing.
 */
using System.Management;
using System.Security.Cryptography;


namespace LORBEREX
{
    public class GroupCount
    {
        public int Count;
        public GroupCount() { }
        public GroupCount(int count) { Count = count; }
    }
    public class TagCount : GroupCount
    {
        public TagCount() : base() { }
        public TagCount(int count) : base(count) { }
    }
    class States
    {

      
    }
}
