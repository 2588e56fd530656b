/*
 * Declares three immutable positional records for DataContract serialization; the property: target
 * puts DataMember on each generated property, which the serializer needs, since on the bare
 * parameter it would skip that member.
 */
using System.Runtime.Serialization;

namespace TadrisApp.Modules;
// Records
[DataContract]
public record Notify(
        [property: DataMember] string Title,
        [property: DataMember] string LinkURL);

/// <summary>
/// Groups a username, a user code and an integer class identifier into one serializable value.
/// </summary>
[DataContract]
public record SendInfo(
    [property: DataMember] string Username,
    [property: DataMember] string UserCode,
    [property: DataMember] int ClassID);

/// <summary>
/// Apart from ClassID, every member is a string, including FileSize, so numeric use of it needs
/// parsing first.
/// </summary>
[DataContract]
public record GetInfo(
    [property: DataMember] int ClassID,
    [property: DataMember] string Title,
    [property: DataMember] string Descr,
    [property: DataMember] string FileAddress,
    [property: DataMember] string FileName,
    [property: DataMember] string FileSize,
    [property: DataMember] string IsNotDownload,
    [property: DataMember] string PlayAble,
    [property: DataMember] string Delete,
    [property: DataMember] string EncryptPassword);
