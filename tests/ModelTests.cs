/*
 * Checks that setting each Model property raises PropertyChanged once, in assignment order, and
 * that reading the property inside the handler already gives the new value.
 */
using System.Collections.Generic;
using ApplicationUpdate;
using Xunit;

public class ModelTests
{
    [Fact]
    public void SettingAPropertyRaisesPropertyChangedWithItsNameAndNewValue()
    {
        var model = new Model();
        var seen = new List<(string?, object?)>();
        model.PropertyChanged += (sender, e) =>
            seen.Add((e.PropertyName, sender!.GetType().GetProperty(e.PropertyName!)!.GetValue(sender)));

        model.DownloadProgress = 42;
        model.DownloadSuccess = "42%";
        model.Message = "Downloading...";

        // DownloadProgress is expected as 42.0, so the int 42 is stored as a double; a boxed int
        // would not equal it.
        Assert.Equal(new List<(string?, object?)>
        {
            (nameof(Model.DownloadProgress), 42.0),
            (nameof(Model.DownloadSuccess), "42%"),
            (nameof(Model.Message), "Downloading..."),
        }, seen);
    }
}
