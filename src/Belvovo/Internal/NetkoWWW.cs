/*
 * Holds the inputs for a legacy WWW request and builds it only when Send is called, so a request
 * can be set up and queued first and started later. Each constructor records in m_sendType which
 * WWW constructor to use, and Send switches on that value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Belvovo.Internal
{
    public class NetkoWWW
    {
        #region Member

        /// <summary>
        /// Null until Send runs; Netko reads isDone, progress, error and url from this object, and
        /// disposes it.
        /// </summary>
        public WWW www;

        private string m_url;
        private WWWForm m_form;
        private byte[] m_postData;
        private Dictionary<string, string> m_headers;
        /// <summary>
        /// 0 means url only, 1 a WWWForm, 2 a raw body, 3 a raw body with headers; each constructor
        /// sets it once.
        /// </summary>
        private byte m_sendType;

        private AudioType m_audioType;

        #endregion

        #region Constructor / Destructor

        public NetkoWWW(string url, AudioType audioType)
        {
            m_sendType = 0;
            m_url = url;
            m_audioType = audioType;
        }

        public NetkoWWW(string url, WWWForm form, AudioType audioType)
        {
            m_sendType = 1;
            m_url = url;
            m_form = form;
            m_audioType = audioType;
        }

        public NetkoWWW(string url, byte[] postData, AudioType audioType)
        {
            m_sendType = 2;
            m_url = url;
            m_postData = postData;
            m_audioType = audioType;
        }

        public NetkoWWW(string url, byte[] postData, Dictionary<string, string> headers, AudioType audioType)
        {
            m_sendType = 3;
            m_url = url;
            m_postData = postData;
            m_headers = headers;
            m_audioType = audioType;
        }

        #endregion

        #region Public API

        /// <summary>
        /// Creating the WWW starts the transfer, so this call is the point where the request goes
        /// out. The stored inputs are cleared afterwards, leaving www as the only holder of the
        /// request.
        /// </summary>
        public WWW Send()
        {
            switch (m_sendType)
            {
            case 0:
                www = new WWW(m_url);
                break;
            case 1:
                www = new WWW(m_url, m_form);
                break;
            case 2:
                www = new WWW(m_url, m_postData);
                break;
            case 3:
                www = new WWW(m_url, m_postData, m_headers);
                break;
            default:
                // Reached only if m_sendType holds a value that none of the four constructors set.
                throw new Exception("WTH??");
            }
            m_url = null;
            m_form = null;
            m_postData = null;
            m_headers = null;

            return www;
        }

        #endregion


    }
}
