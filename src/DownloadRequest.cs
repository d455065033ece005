using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// This class represents a download request. To create one, use the static CreateRequest functions.
/// To start your download, call its Send function. 
/// </summary>
public class DownloadRequest
{
    // Downloads will retry on failure up to the configured number of retries, with wait times between each failure of 4 seconds, 8 seconds, 12 seconds,
    // and 16 seconds (16 seconds for any later retry). This is cosmetic, since we get back the failed notifcation immediately, but
    // the retries are always done after we've already received notice of the failure.  Because data center issues or network 
    // issues may cause failure, but may take time to clear up, we retry to try to get the data down without the risk of getting app
    // store nastygrams.  You're welcome.
    protected static readonly YieldInstruction WAIT_FOR_END_OF_FRAME = new WaitForEndOfFrame();
    /// <summary>
    /// Indexed by retry number minus one; retry 1 waits 4s, retry 4 waits 16s, and every retry
    /// after that reuses the last 16s entry.
    /// </summary>
    protected static readonly YieldInstruction[] WAIT_RETRY_INTERVALS = new YieldInstruction[] {new WaitForSeconds(4.0f), new WaitForSeconds(8.0f), new WaitForSeconds(12.0f), new WaitForSeconds(16.0f)};

    // Coroutine name
    protected const string CONNECT_COROUTINE_NAME = "connect_coroutine";

    // Web request instance
    protected UnityWebRequest m_request;
    protected bool m_is_ongoing;
    protected bool m_cancel_requested;
    protected int m_num_retries;
    protected int m_retry_count;
    protected float m_progress;

    /// <summary>
    /// The request callback events. There will only ever be one success or failure notification.
    /// </summary>
    public event Action<DownloadRequest> on_succeeded_event;
    public event Action<DownloadRequest> on_failed_event;
    /// <summary>
    /// Raised before on_failure, so it fires on every attempt whose hash does not match, including
    /// attempts that are then retried.
    /// </summary>
    public event Action<DownloadRequest, string> on_hash_failed_event; // parameters are the request that failed, and the actual hash of the data downloaded (that did not match up to the expected hash)
    public event Action<float> on_progress_update_event;

    // Public properties

    /// <summary>
    /// This is the URI that points to the resource we want to download.
    /// </summary>
    public string Uri { get; protected set; }

    /// <summary>
    /// This is the MD5 hash of the resource we want to download.
    /// <para></para>
    /// If we specify it, we will calculate the MD5 hash of the downloaded data,
    /// and if the hash doesn't match what we expect, the request fails. <para></para>
    /// This is optional, if maintaining the integrity of downloaded data is not crucial.
    /// </summary>
    public string MD5 { get; protected set; }

    /// <summary>
    /// This is the data downloaded from the given server address.
    /// </summary>
    public byte[] Data { get; protected set; }

    /// <summary>
    /// Convenience method for obtaining the request download text, if you know that Data is 
    /// actually in text format.
    /// </summary>
    public string Text
    {
        get
        {
            if (null == this.Data)
            {
                return null;
            }

            return System.Text.Encoding.UTF8.GetString(this.Data, 0, this.Data.Length);
        }
    }

    /// <summary>
    /// The HTTP response code of the request. This will be 0 until the web request has
    /// been completed, at which point it will be equal to whatever the HTTP request's
    /// response code is.
    /// </summary>
    public long ResponseCode { get; protected set; }

    /// <summary>
    /// This is the error message returned by Unity for the request. Will be null unless
    /// the web request has been completed.
    /// </summary>
    public string ErrorMessage { get; protected set; }

    /// <summary>
    /// This is the status of the web request.
    /// </summary>
    public RequestStatus Status { get; protected set; }

    /// <summary>
    /// This gets the current request download progress. While it is downloading, this can
    /// be a value between 0.0f and 1.0f. While it isn't downloading, it will either be
    /// 0.0f if the request hasn't been sent yet, or 1.0f if it has completed (successfully or
    /// unsuccessfully).
    /// 
    /// NOTE: if you need to get notified about changes in the progress, you can register an
    /// on_progress_update_event callback.
    /// </summary>
    public float Progress
    {
        get
        {
            return m_progress;
        }

        protected set
        {
            m_progress = value;

            // Listeners are invoked on every assignment, including once per frame while
            // downloading, even when the value has not changed.
            if (null != on_progress_update_event)
                on_progress_update_event(m_progress);
        }
    }

    /// <summary>
    /// The download status.
    /// </summary>
    public enum RequestStatus
    {
        // Current download status of the request
        NotStarted = -1,
        Ongoing = 0,
        Succeeded = 1,
        Failed = 2,
        Canceled = 3

    }

    // Members

    /// <summary>
    /// This constructor takes a uri path and an optional md5 hash, and creates a download request for the resource
    /// from the given location.
    /// </summary>
    public DownloadRequest(string uri, string md5 = null)
    {
        this.Uri = uri;
        this.Status = RequestStatus.NotStarted;
        this.MD5 = md5;

    }

    public DownloadRequest(string uri, int num_retries, string md5 = null) : this(uri, md5)
    {
        m_num_retries = num_retries;
    }

    // Public methods

    /// <summary>
    /// This method sends the download request.
    /// </summary>
    public virtual void send()
    {
        // A second call while the request is in progress does nothing. on_failure clears the flag
        // before it calls this again for a retry.
        if (!m_is_ongoing)
        {
            m_is_ongoing = true;

            // A fresh UnityWebRequest is built on every send, because the previous one has been
            // disposed by the time a retry starts.
            m_request = UnityWebRequest.Get(this.Uri);

            CoroutineManager.Instance.start_coroutine(this, CONNECT_COROUTINE_NAME, connect_coroutine());
        }
    }

    public void cancel()
    {
        m_cancel_requested = true;
    }

    // Coroutines / Networking

    protected virtual IEnumerator connect_coroutine()
	{
        // Only retries wait. The first attempt sends at once, and a cancel during the wait is not
        // noticed until the wait ends.
        if (m_retry_count > 0)
        {
            if (m_cancel_requested)
            {
                on_failure("Canceled", true);
                yield break;
            }

            int index = m_retry_count - 1;

            if (WAIT_RETRY_INTERVALS.is_index_valid(index))
            {
                yield return WAIT_RETRY_INTERVALS[index];
            }
            else
            {
                yield return WAIT_RETRY_INTERVALS.last();
            }
        }

        m_request.SendWebRequest();

		this.Status = RequestStatus.Ongoing;

		// Wait until the request is done, checking to see if it needs to bail
		while (!m_request.isDone)
		{
			if (m_cancel_requested)
			{
				on_failure("Canceled", true);
				yield break;
			}

			this.Progress = m_request.downloadProgress;

			yield return WAIT_FOR_END_OF_FRAME;
		}

		this.Progress = 1.0f;
		this.ResponseCode = m_request.responseCode;

		// A network error or an HTTP error status (its body is an error page) is a failure.
		if (m_request.isNetworkError || m_request.responseCode >= 400)
		{
			// Failed
			on_failure(m_request.error, false);
		}
		else
		{
			this.Data = m_request.downloadHandler.data;

			if (null == this.Data || this.Data.Length <= 0)
			{
				// Failed
				on_failure("Received null or empty data", false);
				yield break;
			}

			// Data matches its MD5
			if (!string.IsNullOrEmpty(this.MD5))
			{
				// compare our expected hash to hash of downloaded data
				string md5_result = CryptoUtilities.md5_hash(this.Data);
				// Case-insensitive, so an expected hash written in upper or lower case hex
				// matches.
				if (string.Compare(md5_result, this.MD5, StringComparison.OrdinalIgnoreCase) != 0)
				{
					if (on_hash_failed_event != null)
					{
						on_hash_failed_event(this, md5_result);
					}

					// failed
					on_failure("Failed hash check", false);
					yield break;
				}
			}

			this.Status = RequestStatus.Succeeded;

			// Cleared, and this attempt's coroutine and request ended, before the success callback so
			// a listener can call send() again.
			m_is_ongoing = false;
			CoroutineManager.Instance.stop_coroutine(this, CONNECT_COROUTINE_NAME);
			m_request.Dispose();

			invoke_on_succeeded_event();
		}
	}

    protected virtual void on_failure(string error_message, bool is_canceled)
    {
        m_is_ongoing = false;
        // Stops the running coroutine before send() starts a new one under the same name, from a
        // retry or from a failure listener.
        CoroutineManager.Instance.stop_coroutine(this, CONNECT_COROUTINE_NAME); 
        m_request.Dispose();

        // Post-increment: the check uses the count before this failure. With num_retries 2,
        // failures at counts 0, 1 and 2 retry and the fourth failure is final, so there are up to
        // num_retries + 1 retries.
        if (is_canceled || m_retry_count++ > m_num_retries)
        {
            this.ErrorMessage = error_message;
            this.Status = is_canceled ? RequestStatus.Canceled : RequestStatus.Failed;

            invoke_on_failed_event();
        }
        else
        {
            send();
        }
    }

    protected virtual void invoke_on_succeeded_event()
    {
        if (null != on_succeeded_event)
            on_succeeded_event(this);
    }

    protected virtual void invoke_on_failed_event()
    {
        if (null != on_failed_event)
            on_failed_event(this);
    }
}
