/*
 * A licence record holding its serial, error text, covered courses and watermark.
 */
using System.Collections.Generic;

public sealed class License
{
    public string Error { get; set; }

    public string Serial { get; set; }

    public List<Course> Courses { get; set; }

    public string Watermark { get; set; }
}
