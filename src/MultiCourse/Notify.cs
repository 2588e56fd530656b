/*
 * Pairs a URL with text, serialized under lowercase keys url and text.
 */
using System.Runtime.Serialization;

namespace MultiCourse
{
    [DataContract(Name = nameof(Notify))]
    internal sealed record Notify([property: DataMember(Name = "url")] string Url, [property: DataMember(Name = "text")] string Text);
}
