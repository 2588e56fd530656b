/*
 * Holds settings as mutable string and integer properties that data contract serialization reads
 * and writes by property name.
 */
#region Using Directives

using System.Runtime.Serialization;

#endregion

namespace MultiCourse.Modules
{
    [DataContract]
    internal sealed class MultiCourseConfig
    {
        /// <summary>
        /// Properties start at their defaults, so unset strings stay null and ClassId stays zero.
        /// </summary>
        public MultiCourseConfig() {}

        [DataMember]
        public string Url { get; set; }

        [DataMember]
        public string HelpUrl { get; set; }

        [DataMember]
        public int ClassId { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string UserCode { get; set; }

        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public string Mobile { get; set; }

        [DataMember]
        public string Family { get; set; }
    }
}
