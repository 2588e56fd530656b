/*
 * Round-trips Settings through its JSON file. It also checks that AppState.ApplyResponse copies
 * each licence's serial and watermark onto its courses, collects the serials, and saves. Each test
 * first deletes the settings file, so Load starts from new settings.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MultiCourse;
using Xunit;

public class SettingsTests : AppTest
{
    [Fact]
    public void SettingsRoundTripThroughTheFile()
    {
        File.Delete(AppState.SettingsPath());
        Settings settings = Settings.Load();
        settings.Initialize();
        // A missing file gives new settings, and Initialize turns their null lists into empty ones
        // so the Add calls below work.
        Assert.Empty(settings.Courses);

        settings.Courses.Add(new Course { DisplayName = "One", Lessons = new List<Lesson> { new Lesson("1", "u", "n", "v", "a", "d") } });
        settings.Licenses.Add(new License { Serial = "S1", Courses = new List<Course>() });
        settings.Serials.Add("S2");
        settings.Notifies.Add(new Notify("url", "text"));
        settings.Ads = new Ads { ShowBannerStatus = BannerStatus.Enable, Banners = new List<BannerItem> { new BannerItem { Order = 3 } } };
        // After the save, Load builds new objects, so Lesson and Notify are compared with
        // Assert.Equal and must compare by value.
        settings.Save();

        Settings loaded = Settings.Load();
        Assert.Equal("One", loaded.Courses.Single().DisplayName);
        Assert.Equal(new Lesson("1", "u", "n", "v", "a", "d"), loaded.Courses.Single().Lessons.Single());
        Assert.Equal("S1", loaded.Licenses.Single().Serial);
        Assert.Equal("S2", loaded.Serials.Single());
        Assert.Equal(new Notify("url", "text"), loaded.Notifies.Single());
        Assert.Equal(BannerStatus.Enable, loaded.Ads.ShowBannerStatus);
        Assert.Equal(3, loaded.Ads.Banners.Single().Order);
    }

    [Fact]
    public void ApplyResponseSpreadsEachLicenceOverItsCoursesAndSaves()
    {
        File.Delete(AppState.SettingsPath());
        // Fresh in-memory settings keep courses from earlier tests out of the result.
        AppState.Settings(new Settings());
        ServerReply reply = new ServerReply
        {
            Response = new ServerResponse
            {
                Licenses = new List<License>
                {
                    new License { Serial = "A", Watermark = "wa", Courses = new List<Course> { new Course { Name = "a1" }, new Course { Name = "a2" } } },
                    new License { Serial = "B", Watermark = "wb", Courses = new List<Course> { new Course { Name = "b1" } } },
                },
            },
        };

        AppState.ApplyResponse(reply);

        // Courses come out in licence order, each carrying its licence's serial and watermark: a1
        // and a2 get A and wa, and b1 gets B and wb.
        Assert.Equal(new[] { "a1/A/wa", "a2/A/wa", "b1/B/wb" }, AppState.Settings().Courses.Select(c => c.Name + "/" + c.Serial + "/" + c.Watermark));
        Assert.Equal(new[] { "A", "B" }, AppState.CollectSerials());
        // Reloading from disk shows that ApplyResponse saved all three courses.
        Assert.Equal(3, Settings.Load().Courses.Count);
    }
}
