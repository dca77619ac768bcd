/*
 * Runs one asynchronous HTTP GET at a time through HttpWebRequest, reading the body in 1024-byte
 * chunks and reporting once per request through the callback with a final ENetState, the body text
 * or null, and the caller's user object. SendHTTPRequest starts it; RequestResponse and
 * ReadCallback then run on framework callback threads, each read starting the next. _web_req and
 * _response_stream mark the current request, so callbacks of a request replaced by a newer
 * SendHTTPRequest close their own objects and stay silent. NetState can be polled meanwhile.
 */
using Microsoft.Xna.Framework;
using System.IO;
using System.Text;
using System.Net;
using System;

namespace velralix
{
    public class fgNetRequest
    {
        private const int READ_LENGTH = 1024;

        /// <summary>
        /// WAITING_ANSWER while a request runs; the final state is stored just before the callback.
        /// </summary>
        private ENetState _net_state;

        private fgNetRequestCallback _cbk;

        private byte[] _read_buffer = new byte[READ_LENGTH];

        private object _user;

        private StringBuilder _raw_read_data;

        private HttpWebRequest _web_req;
        private Stream _response_stream;
        private WebResponse _web_response;

        private IAsyncResult _cur_async_result;

        public ENetState NetState
        {
            get
            {
                return _net_state;
            }
        }
        
        public fgNetRequest()
        {
            _net_state = ENetState.NONE;
        }

        /// <summary>
        /// Returns false after calling cbk synchronously with ERROR_NOT_CONNECTED when the URI
        /// cannot be built or the request cannot start; true means the result arrives later on
        /// another thread. cbk must not be null, as _CloseSetStateAndCbk calls it without a check.
        /// </summary>
        public bool SendHTTPRequest(string url, fgNetRequestCallback cbk, System.Object user)
        {
            try
            {
                _net_state = ENetState.WAITING_ANSWER;

                _user = user;
                _cbk = cbk;
                _response_stream = null;
                _web_response = null;
                _raw_read_data = null;
                
                // EscapeUriString percent-encodes characters such as spaces, so a b becomes a%20b;
                // a string that is still no valid absolute URI makes new Uri throw.
                url = Uri.EscapeUriString(url);
                Uri uri = new Uri(url);
                
                _web_req = (HttpWebRequest)HttpWebRequest.Create(uri);
                _web_req.UserAgent = fgGame.Get.GetNickName() + " " + fgGame.Get.GetVersion() ;
                
                _cur_async_result = _web_req.BeginGetResponse(RequestResponse, _web_req);
            }
            catch (Exception)
            {
                _CloseSetStateAndCbk(ENetState.ERROR_NOT_CONNECTED);
                return false;
            }

            return true;
        }

        private void RequestResponse(IAsyncResult ar)
        {
            // The request comes back in AsyncState, since this may run before BeginGetResponse
            // has returned.
            HttpWebRequest web_req = (HttpWebRequest)ar.AsyncState;
            try
            {
                // A request replaced by a newer SendHTTPRequest has its response closed and
                // ignored.
                if (web_req == _web_req)
                {
                    // Created before EndGetResponse, so a failure there reports an empty body and
                    // the callback gets null.
                    _raw_read_data = new StringBuilder();
                    // HttpWebRequest throws WebException for error statuses such as 404, which the
                    // catch reports as ERROR_NOT_CONNECTED just like a failed connection.
                    _web_response = web_req.EndGetResponse(ar);
                    _response_stream = _web_response.GetResponseStream();
                    
                    _cur_async_result = _response_stream.BeginRead(_read_buffer, 0, READ_LENGTH, ReadCallback, _response_stream);
                }
                else
                {
                    web_req.EndGetResponse(ar).Close();
                }
            }
            catch(Exception)
            {
                if (web_req == _web_req)
                    _CloseSetStateAndCbk(ENetState.ERROR_NOT_CONNECTED);
            }
        }

        private void ReadCallback(IAsyncResult ar)
        {
            Stream response_stream = (Stream)ar.AsyncState;
            try
            {
                int read_length = response_stream.EndRead(ar);

                // The stream of a request replaced by a newer SendHTTPRequest is closed, unread.
                if (response_stream != _response_stream)
                {
                    response_stream.Close();
                }
                else if (read_length > 0)
                {
                    // Each chunk decodes on its own; ASCII is one byte per character, so a chunk
                    // boundary never splits one, and bytes above 127 become question marks.
                    _raw_read_data.Append(Encoding.ASCII.GetString(_read_buffer, 0, read_length));

                    _cur_async_result = _response_stream.BeginRead(_read_buffer, 0, READ_LENGTH, ReadCallback, _response_stream);
                }
                else
                {
                    // A zero-length read ends the body: no bytes at all gives ERROR_NO_VALUE,
                    // anything else SUCCESS.
                    if(_raw_read_data.Length == 0)
                    {
                        _CloseSetStateAndCbk(ENetState.ERROR_NO_VALUE);
                    }
                    else
                    {
                        _CloseSetStateAndCbk(ENetState.SUCCESS);
                    }
                }
            }
            catch(Exception)
            {
                if (response_stream == _response_stream)
                    _CloseSetStateAndCbk(ENetState.ERROR_SERVER_ERROR);
            }
        }

        /// <summary>
        /// Closes response and stream, stores the state, then calls back with the body or null.
        /// Clearing the builder afterwards means a second call for the same request would pass null
        /// data.
        /// </summary>
        private void _CloseSetStateAndCbk(ENetState ns)
        {
            if (_web_response != null)
            {
                _web_response.Close();
            }
            if (_response_stream != null)
            {
                _response_stream.Close();
            }
            _net_state = ns;
            _cur_async_result = null;

            if (null != _raw_read_data && _raw_read_data.Length != 0)
            {
                _cbk(_net_state, _raw_read_data.ToString(), _user);

                _raw_read_data.Clear();
            }
            else
            {
                _cbk(_net_state, null, _user);
            }
        }
    }
}
