/*
 * Mutable property bag grouping strings, a lesson list, user data and video ad boxes, with no
 * validation or defaults. Every list and reference property stays null until a caller assigns it.
 */
using System.Collections.Generic;

public sealed class Course
{
	public string Name { set; get; }
	public List<MultiCourse.Lesson> Lessons { get; set; }
	public string ProductId { get; set; }

	public string Description { get; set; }

	public string DisplayName { get; set; }

	public string ProductName { get; set; }

	public string UrlTelegram { set; get; }

	public string Watermark { get; set; }

	public string Serial { get; set; }

	public UserInfo UserData { get; set; }

	public List<VideoAdsBox> VideoAdsBoxes { get; set; }

	public string UrlInformation { get; set; }

	public string MasterCollection { get; set; }
}
