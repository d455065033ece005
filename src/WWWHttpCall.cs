using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

///! WWWHttpCall is a wrapper class that makes a connection through a given
///! WWW object.  The caller will set up an HttpCallRequest and and an
///! HttpCallResponse, after which it calls connect to fire off the request.
///! If the call has an error of some sort, such that it would not begin, it
///! will call native_failed() and set all error codes on the response object
///! to set the error code and error message.  After connect is called, these
///! will no longer be able to be set by the caller.  After the connection
///! finishes, either call will be made for native_succeeded or native_failed
///! depending on success.  The calling coroutine on the HttpCallResponse object
///! will finish once one of the 2 will be made.  All HttpCallResponse objects
///! that are passed to this class must have their calling coroutines waiting,
///! and as such the calling coroutines must be running before this call will
///! successfully make any network calls.


public class WWWHttpCall : INativeHttpCall
{
    public WWWHttpCall()
    {

    }



    /// <summary>
    /// This value is in seconds and is returned by default_timeout(). This class does not apply it
    /// to the UnityWebRequest.
    /// </summary>
    public const int DEFAULT_TIMEOUT = 10;

    ///! \cond INTERNAL

    // Use a comma instead of a semi-colon since the headers use semi-colons to
    // separate header name from header value.
    const string HEADER_VALUE_SEPARATOR = ",";


    protected HttpCallResponse m_http_call_response;
    protected HttpCallRequest m_http_call_request;
    protected UnityWebRequest m_web_request;

    public void connect(HttpCallRequest request, HttpCallResponse response)
    {
        // With both null there is no object to report the failure to, so the call is dropped
        // silently.
        if ((request == null) && (response == null))
        {
            // Nothing to respond to when request and response are both null.
            return;
        }

        // A null response with a valid request still starts the coroutine. run_connection then
        // skips its callbacks and just clears state.
        if (request == null)
        {
            response.ErrorCode = HttpCallResponse.NetworkErrors.ExceptionThrown;
            response.ErrorStr = "Request object passed was null";
            response.native_failed();
            return;
        }
        
        // The instance holds one request at a time. A second connect before completion overwrites
        // the fields the running coroutine reads.
        m_http_call_request = request;
        m_http_call_response = response;

        // Requests are only made inside this coroutine, so the caller's waiting coroutine must
        // already be running to receive the result.
        CoroutineManager.Instance.start_coroutine(this, "WWWHttpCall", run_connection());
    }

    public void remove_native_call(HttpCallResponse response)
    {
        m_http_call_response = null;
        m_http_call_request = null;
        m_web_request = null;
    }

    public void complete(HttpCallResponse response)
    {
        // This assumes m_web_request is still set, so it must run before remove_native_call clears
        // it.
        response.Data = m_web_request.downloadHandler.data;
        response.StatusCode = HttpCallResponse.HttpStatus.OK;
    }

    public void complete_with_error(HttpCallResponse response)
    {
        if(m_web_request == null)
        {
            response.ErrorCode = HttpCallResponse.NetworkErrors.ExceptionThrown;
            response.ErrorStr = "UnityWebRequest object was null";
            return;
        }

        // UnityWebRequest reports 0 when no HTTP response arrived. Codes not in HttpStatus are
        // marked ExceptionThrown instead.
        HttpCallResponse.HttpStatus incoming_http_status = (HttpCallResponse.HttpStatus)m_web_request.responseCode;
        if (Enum.IsDefined(typeof(HttpCallResponse.HttpStatus), incoming_http_status))
        {
            response.StatusCode = incoming_http_status;
        }
        else
        {
            response.ErrorCode = HttpCallResponse.NetworkErrors.ExceptionThrown;
        }
        // The error text is copied whether or not the status code was recognised.
        response.ErrorStr = m_web_request.error;
    }

    public int default_timeout()
    {
        return DEFAULT_TIMEOUT;
    }

    protected IEnumerator run_connection()
    {
        if(m_http_call_request == null)
        {
            if (m_http_call_response != null)
            {
                m_http_call_response.ErrorCode = HttpCallResponse.NetworkErrors.ExceptionThrown;
                m_http_call_response.ErrorStr = "Entered run_connection with a null request object.";
                m_http_call_response.native_failed();
            }
            remove_native_call(m_http_call_response);
            yield break;
        }

        if (!String.IsNullOrEmpty(m_http_call_request.UrlStr))
        {
            switch ( m_http_call_request.HttpMethod )
            {
                case HttpCallRequest.HttpMethods.POST:
                    m_web_request = new UnityWebRequest(m_http_call_request.UrlStr, UnityWebRequest.kHttpVerbPOST);
                    m_web_request.uploadHandler = new UploadHandlerRaw(m_http_call_request.Data);
                    m_web_request.downloadHandler = new DownloadHandlerBuffer();

                    // This is for the community sdk caller that has a single
                    // header with multiple values.  Builds the csv list for the
                    // value of the specific header.  Will leave off any fields
                    // with no values.
                    foreach (var header_list_kvp in m_http_call_request.Headers)
                    {
                        // Headers with no values are left out rather than sent empty.
                        if (header_list_kvp.Value.is_null_or_empty())
                        {
                            continue;
                        }

                        if (header_list_kvp.Value.Count == 1)
                        {
                            m_web_request.SetRequestHeader(header_list_kvp.Key, header_list_kvp.Value[0]);
                        }
                        else
                        {
                            // Values are joined with commas. For example, ["a","b","c"] becomes
                            // "a,b,c," before trimming.
                            StringBuilder joined_header_value = new StringBuilder();
                            for (int i = 0; i < header_list_kvp.Value.Count; ++i)
                            {
                                joined_header_value.Append(header_list_kvp.Value[i]);
                                joined_header_value.Append(HEADER_VALUE_SEPARATOR);
                            }

                            // This removes the trailing separator, leaving "a,b,c". The Count > 1
                            // branch guarantees at least one was appended.
                            joined_header_value.Length -= HEADER_VALUE_SEPARATOR.Length;


                            m_web_request.SetRequestHeader(header_list_kvp.Key, joined_header_value.ToString());

                        }
                    }
                    break;
                case HttpCallRequest.HttpMethods.GET:
                    // GET requests ignore both the request Headers and the request Data.
                    m_web_request = UnityWebRequest.Get(m_http_call_request.UrlStr);
                    break;
            }
        }

        // This is also reached when UrlStr is empty or HttpMethod is neither POST nor GET.
        if(m_web_request == null)
        {
            if (m_http_call_response != null)
            {
                m_http_call_response.ErrorCode = HttpCallResponse.NetworkErrors.ExceptionThrown;
                m_http_call_response.ErrorStr = "Failed to create the www object";
                m_http_call_response.native_failed();
            }
            remove_native_call(m_http_call_response);
            yield break;
        }

        bool hasError = false;
        yield return m_web_request.SendWebRequest();

        // The response can be removed while the request is in flight. In that case no callback
        // fires and only the state is cleared.
        if(m_http_call_response == null)
        {
            remove_native_call(null);
            yield break;
        }

        // Only a non-empty error string counts as failure. An HTTP error status that Unity reports
        // in error also lands here.
        if(!string.IsNullOrEmpty(m_web_request.error))
        {
            hasError = true;
        }

        if (hasError)
        {
            m_http_call_response.native_failed();
        }
        else
        {
            // Process the response headers.
            Dictionary<string, string> response_headers = m_web_request.GetResponseHeaders();
            
            // Headers are handed over before native_succeeded so that completion handlers can read
            // them.
            m_http_call_response.set_headers(response_headers);
            m_http_call_response.native_succeeded();
        }

        // State is cleared on every exit, so complete() must be called from within the
        // native_succeeded callback.
        remove_native_call(m_http_call_response);
        yield break;

    }
    ///! \endcond
}
