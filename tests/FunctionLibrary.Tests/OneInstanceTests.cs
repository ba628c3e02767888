using System;
using System.Diagnostics;
using FunctionLibrary;
using Xunit;

public class OneInstanceTests
{
    [Fact]
    public void IsFirstIsTrueOnlyWhileNoLiveProcessHoldsTheName()
    {
        // A fresh name, so no other run holds it.
        string appId = "FunctionLibraryTest" + Guid.NewGuid().ToString("N");

        Assert.True(OneInstance.IsFirst(appId));
        Assert.False(OneInstance.IsFirst(appId));

        // Another process asks while this one holds the name.
        var other = Process.Start(new ProcessStartInfo("csharp", "-r:" + typeof(OneInstance).Assembly.Location
            + " -e \"System.Console.Write(FunctionLibrary.OneInstance.IsFirst(\\\"" + appId + "\\\"));\"")
            { UseShellExecute = false, RedirectStandardOutput = true });
        // Output is read before waiting, so a full pipe cannot stall the child.
        string answer = other.StandardOutput.ReadToEnd();
        other.WaitForExit();
        Assert.Equal("False", answer);
    }
}
