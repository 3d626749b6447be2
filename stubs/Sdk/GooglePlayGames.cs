// Stand-in for the Google Play Games plugin's native C wrapper (a device library) and the plugin's
// managed base classes: VideoManager keeps a table of native capture-capabilities responses by handle,
// which the host or a test fills; BaseReferenceHolder owns a handle and frees it once.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace GooglePlayGames.Native.Cwrapper
{
    internal static class CommonErrorStatus
    {
        /// <summary>
        /// Positive values are successes, negative ones errors.
        /// </summary>
        internal enum ResponseStatus
        {
            Success = 1,
            SuccessCached = 2,
            Failed = -1,
            TimedOut = -2
        }
    }

    internal static class VideoManager
    {
        private sealed class CaptureCapabilitiesResponse
        {
            internal CommonErrorStatus.ResponseStatus status;
            internal IntPtr capabilities;
        }

        private static readonly Dictionary<IntPtr, CaptureCapabilitiesResponse> _responses = new Dictionary<IntPtr, CaptureCapabilitiesResponse>();
        private static long _lastHandle = 0;

        /// <summary>
        /// Makes a native response (as the device would) and returns its new, non-zero handle.
        /// </summary>
        internal static IntPtr AddCaptureCapabilitiesResponse(CommonErrorStatus.ResponseStatus status, IntPtr capabilities)
        {
            IntPtr handle = new IntPtr(Interlocked.Increment(ref _lastHandle));
            lock (_responses)
            {
                _responses[handle] = new CaptureCapabilitiesResponse { status = status, capabilities = capabilities };
            }
            return handle;
        }

        /// <summary>
        /// True while the response with this handle exists (added and not disposed).
        /// </summary>
        internal static bool ContainsCaptureCapabilitiesResponse(IntPtr handle)
        {
            lock (_responses)
            {
                return _responses.ContainsKey(handle);
            }
        }

        internal static void VideoManager_GetCaptureCapabilitiesResponse_Dispose(HandleRef self)
        {
            lock (_responses)
            {
                if (!_responses.Remove(self.Handle))
                {
                    throw new InvalidOperationException("No capture-capabilities response has handle " + self.Handle + ".");
                }
            }
        }

        internal static CommonErrorStatus.ResponseStatus VideoManager_GetCaptureCapabilitiesResponse_GetStatus(HandleRef self)
        {
            return Find(self).status;
        }

        internal static IntPtr VideoManager_GetCaptureCapabilitiesResponse_GetVideocapabilities(HandleRef self)
        {
            return Find(self).capabilities;
        }

        /// <summary>
        /// A handle that was never added or is already disposed is an error, where the native
        /// library would read freed memory.
        /// </summary>
        private static CaptureCapabilitiesResponse Find(HandleRef self)
        {
            lock (_responses)
            {
                CaptureCapabilitiesResponse response;
                if (!_responses.TryGetValue(self.Handle, out response))
                {
                    throw new InvalidOperationException("No capture-capabilities response has handle " + self.Handle + ".");
                }
                return response;
            }
        }
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    /// <summary>
    /// Owns a native handle; Dispose frees it through CallDispose exactly once.
    /// </summary>
    internal abstract class BaseReferenceHolder : IDisposable
    {
        private HandleRef _selfPointer;
        private bool _disposed = false;

        internal BaseReferenceHolder(IntPtr pointer)
        {
            if (pointer == IntPtr.Zero)
            {
                throw new ArgumentException("A zero pointer cannot be held.", "pointer");
            }
            _selfPointer = new HandleRef(this, pointer);
        }

        protected abstract void CallDispose(HandleRef selfPointer);

        /// <summary>
        /// Valid until Dispose has finished (CallDispose may still use it).
        /// </summary>
        internal HandleRef SelfPtr()
        {
            if (_selfPointer.Handle == IntPtr.Zero)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return _selfPointer;
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            CallDispose(_selfPointer);
            _selfPointer = new HandleRef(this, IntPtr.Zero);
        }
    }

    internal class NativeVideoCapabilities : BaseReferenceHolder
    {
        internal NativeVideoCapabilities(IntPtr selfPointer)
            : base(selfPointer)
        {
        }

        protected override void CallDispose(HandleRef selfPointer)
        {
            // Nothing to free: a capabilities pointer in VideoManager's table is a plain value the
            // host supplied, not an allocation of this stand-in.
        }

        internal static NativeVideoCapabilities FromPointer(IntPtr pointer)
        {
            if (pointer == IntPtr.Zero)
            {
                return null;
            }
            return new NativeVideoCapabilities(pointer);
        }
    }
}
