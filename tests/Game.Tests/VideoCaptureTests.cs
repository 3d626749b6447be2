/*
 * Checks the native capture-capabilities response wrapper: a zero pointer yields null, otherwise
 * status, success and data are read from the native entry, and Dispose frees that entry. A failed
 * response has no data.
 */
using System;
using GooglePlayGames.Native.Cwrapper;
using GooglePlayGames.Native.PInvoke;
using Xunit;

public class VideoCaptureTests
{
    [Fact]
    public void AResponseWrapsTheNativeStatusAndDataAndFreesIt()
    {
        GameRun.Start();
        Assert.Null(GetCaptureCapabilitiesResponse.FromPointer(IntPtr.Zero));

        IntPtr handle = VideoManager.AddCaptureCapabilitiesResponse(CommonErrorStatus.ResponseStatus.SuccessCached, new IntPtr(77));
        GetCaptureCapabilitiesResponse response = GetCaptureCapabilitiesResponse.FromPointer(handle);
        Assert.Equal(CommonErrorStatus.ResponseStatus.SuccessCached, response.GetStatus());
        Assert.True(response.RequestSucceeded());
        Assert.Equal(new IntPtr(77), response.GetData().SelfPtr().Handle);
        response.Dispose();
        // Dispose removes the native entry, so the handle must not be used after it.
        Assert.False(VideoManager.ContainsCaptureCapabilitiesResponse(handle));

        using (GetCaptureCapabilitiesResponse failed = GetCaptureCapabilitiesResponse.FromPointer(VideoManager.AddCaptureCapabilitiesResponse(CommonErrorStatus.ResponseStatus.Failed, IntPtr.Zero)))
        {
            Assert.Equal(CommonErrorStatus.ResponseStatus.Failed, failed.GetStatus());
            Assert.False(failed.RequestSucceeded());
            Assert.Null(failed.GetData());
        }
    }
}
