/*
 * Downloads one bundle from the server into its cache file, running as a coroutine on the cache
 * singleton from the moment it is constructed. Each attempt uses a fresh query string, is dropped
 * when progress stalls, and is retried after a one-second pause until the attempts run out. On
 * success the bytes are written to the bundle's FilePath and Done is raised, while every failure
 * raises Error with a message, "progressTimeout" or "diskSpace". The owner calls Dispose after
 * Done, or Stop, which also deletes the target file.
 */
namespace BundleCaching
{
    using System;
    using System.Collections;
    using System.IO;

    using UnityEngine;

    using Object = UnityEngine.Object;

    internal class BundleLoader
    {

        /// <summary>
        /// Seconds without progress before an attempt counts as stalled.
        /// </summary>
        private const int ProgressChangeTimeout = 15;

        private readonly string _filePath;

        private IEnumerator _updateCoroutine;

        private readonly int _attemptCount;

        private WWW _www;

        public static string rootPath;

        public float Progress { get; private set; }

        public event EmptyHandler Done;

        public event ParameterHandler<string> Error;

        /// <summary>
        /// The coroutine waits a frame before doing anything, so handlers subscribed right after
        /// construction still receive every event.
        /// </summary>
        public BundleLoader(Bundle bundle, int attemptCount)
        {
            _filePath = bundle.FilePath;
            _attemptCount = attemptCount;
            _updateCoroutine = UpdateCoroutine(BundleCache.RootUrlPath + bundle.Url);
            BundleCache.Instance.StartCoroutine(_updateCoroutine);
        }

        /// <summary>
        /// Handlers are cleared first so a disposed download raises nothing more.
        /// </summary>
        public void Dispose()
        {
            Done = null;
            Error = null;

            if (_updateCoroutine != null)
                BundleCache.Instance.StopCoroutine(_updateCoroutine);
            _updateCoroutine = null;

            _www = null;
        }

        public void Stop()
        {
            Dispose();
            if (File.Exists(_filePath))
                File.Delete(_filePath);
        }

        private IEnumerator UpdateCoroutine(string url)
        {
            yield return null;

            Uri uri;
            try
            {
                // The ticks make every request URL different from the last.
                uri = new Uri(url +
                              "?hash=" + DateTime.UtcNow.Ticks);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                if (Error != null)
                    Error(e.ToString());
                yield break;
            }
            yield return null;

            // With a count of 3, failures leave 2 and then 1, both retried, and the third failure
            // raises Error; a count of 1 or less gives a single attempt.
            var attempt = _attemptCount;
            while (true)
            {
                yield return new WaitForEndOfFrame();

                using (_www = new WWW(uri.AbsoluteUri))
                {
                    var time = DateTime.Now;
                    Progress = 0f;

                    var isTimeout = false;
                    while (!_www.isDone)
                    {
                        yield return new WaitForEndOfFrame();

                        // Progress only counts as changed when it rises by more than 0.001, and
                        // each such rise restarts the timer, so an attempt ends after 15 seconds
                        // with no rise.
                        if (_www.progress - Progress > 0.001)
                        {
                            Progress = _www.progress;
                            time = DateTime.Now;
                        }
                        else
                        {
                            var elapsed = DateTime.Now - time;
                            var seconds = elapsed.TotalSeconds;
                            if (seconds < ProgressChangeTimeout)
                                continue;
                            isTimeout = true;
                            break;
                        }
                    }

                    if (isTimeout || _www.error != null)
                    {
                        if (--attempt > 0)
                        {
                            yield return new WaitForSeconds(1f);
                            // Continuing leaves the using block, so this request is disposed
                            // before the next attempt.
                            continue;
                        }
                        if (Error != null)
                            Error(isTimeout ? "progressTimeout" : _www.error);
                        break;
                    }

                    // Quick check to see if the freshly downloaded file is smaller than what the disk has available. If it's not, there is no reason to try saving it.
                    var space = BundleCache.GetDiskFreeSpace();

                    // Fails when the download is at least as large as the free space.
                    if (space <= (ulong)_www.bytes.Length)
                    {
                        if (Error != null)
                            Error("diskSpace");
                        break;
                    }

                    try
                    {
                        var dir = Path.GetDirectoryName(_filePath);
                        if (!Directory.Exists(dir))
                            Directory.CreateDirectory(dir);
                        if (File.Exists(_filePath))
                        {
                            // An existing file is reported to Bugsnag and then overwritten.
                            Bugsnag.Notify(new System.Exception("BundleLoader: Same file already exists: " + url));
                        }
                        File.WriteAllBytes(_filePath, _www.bytes);
                    }
                    catch (Exception e)
                    {
                        if (e is System.IO.IOException)
                        {
                            // Takes the low 16 bits of the exception's HRESULT and treats the two
                            // codes the comments mark as disk full like the free-space check,
                            // reporting "diskSpace".
                            var win32ErrorCode = System.Runtime.InteropServices.Marshal.GetHRForException(e) & 0xFFFF;
                            if (win32ErrorCode == 0x27 || // Handle disk full
                                win32ErrorCode == 0x70)   // Disk full
                                {
                                    if (Error != null)
                                        Error("diskSpace");
                                    break;
                            }
                        }

                        if (Error != null)
                            Error(e.ToString());
                        break;
                    }
                    // One frame passes after the write before Done is raised.
                    yield return null;
                    if (Done != null) Done();
                    break;
                }
            }
        }

    }
}
