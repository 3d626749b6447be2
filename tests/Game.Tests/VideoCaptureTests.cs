using System;
using GooglePlayGames.Native.Cwrapper;
using GooglePlayGames.Native.PInvoke;
using Xunit;

public class VideoCaptureTests
{
    [Fact]
    public void AResponseWrapsTheNativeStatusAndDataAndFreesItOnce()
    {
        GameRun.Start();
        Assert.Null(GetCaptureCapabilitiesResponse.FromPointer(IntPtr.Zero));

        IntPtr handle = VideoManager.AddCaptureCapabilitiesResponse(CommonErrorStatus.ResponseStatus.SuccessCached, new IntPtr(77));
        GetCaptureCapabilitiesResponse response = GetCaptureCapabilitiesResponse.FromPointer(handle);
        Assert.Equal(CommonErrorStatus.ResponseStatus.SuccessCached, response.GetStatus());
        Assert.True(response.RequestSucceeded());
        Assert.Equal(new IntPtr(77), response.GetData().SelfPtr().Handle);

        response.Dispose();
        response.Dispose();
        Assert.False(VideoManager.ContainsCaptureCapabilitiesResponse(handle));
        Assert.Throws<ObjectDisposedException>(() => response.GetStatus());
    }

    [Fact]
    public void OnlyPositiveStatusesSucceed()
    {
        GameRun.Start();
        foreach (CommonErrorStatus.ResponseStatus status in new[] { CommonErrorStatus.ResponseStatus.Failed, CommonErrorStatus.ResponseStatus.TimedOut })
        {
            using (GetCaptureCapabilitiesResponse response = GetCaptureCapabilitiesResponse.FromPointer(VideoManager.AddCaptureCapabilitiesResponse(status, IntPtr.Zero)))
            {
                Assert.Equal(status, response.GetStatus());
                Assert.False(response.RequestSucceeded());
                Assert.Null(response.GetData());
            }
        }
        Assert.Equal(0, VideoManager.CaptureCapabilitiesResponseCount);
    }
}
