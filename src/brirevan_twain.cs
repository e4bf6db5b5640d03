/*
 * Exposes a COM-visible object with the ProgId BRIREVAN.SCAN that combines several jobs: TWAIN
 * scanner control, FTP/SFTP upload, download, listing and deletion through WinSCP, an ASP.NET form
 * postback helper, base64-to-file and RTF-to-HTML conversion, WIA document-handling helpers, and
 * image merge and resize. Most public methods report their outcome as strings rather than
 * throwing: "0" or a result on success, message text on failure. Some also set an out response of
 * "0" or "1". The constructor opens the TWAIN manager and lists the sources in devices. When
 * wiaOrTwain is "twain", selectSource opens one of those sources, setProp configures it, and the
 * AcquireCompleted handler records the outcome in sonuc. The transfer methods share the form
 * field: they create a Form1, SessionFileTransferProgress writes to it, and finally closes it and
 * sets it to null.
 */
using System;
using System.Drawing;
using System.Net;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Saraff.Twain;
using WIA;
using SOLVEDOR;
using WinSCP;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Web;

namespace SOLVEDOR
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgIdAttribute("BRIREVAN.SCAN")]
    public partial class brirevan_twain
    {
        /// <summary>
        /// The single TWAIN session used by the constructor, selectSource, setProp, closeDSM and
        /// the acquire handler.
        /// </summary>
        public Twain32 _twain32 = new Twain32();
        /// <summary>
        /// Shared progress window. ftpGonder, getFile and deleteFile each replace it with a new
        /// Form1 and set it to null in their finally blocks. SessionFileTransferProgress therefore
        /// depends on it being live only during a transfer.
        /// </summary>
        public Form1 form = new Form1();

        /// <summary>
        /// devices is filled by the constructor, wiaOrTwain must equal "twain" before selectSource
        /// will open a source, and sonuc is written by the acquire handler.
        /// </summary>
        public string devices,resolutions, pixelTypes, wiaOrTwain,sonuc = null;

        /// <summary>
        /// Bit flags that are ANDed with the device's document handling capability mask in
        /// SelectDeviceDocumentHandling. Their values 1 and 2 equal the FEEDER and FLATBED
        /// constants further down.
        /// </summary>
        public enum DeviceDocumentHandling
        {
            Feeder = 1,
            FlatBed = 2
        }

        /// <summary>
        /// Paper size codes held as ushort. Several names are aliases for the same value: A4 and
        /// A4Letter are 1, ISOB3 and B3 are 12, ISOB4 and B4 are 6, ISOB6 and B6 are 7, and JISB5
        /// and B5Letter are 2. Converting one of these values back to a name may therefore give
        /// either alias. Value 8 has no name.
        /// </summary>
        public enum TwSS : ushort
        {
            None = 0,
            A4Letter = 1,
            B5Letter = 2,
            USLetter = 3,
            USLegal = 4,
            A5 = 5,
            B4 = 6,
            B6 = 7,
            USLedger = 9,
            USExecutive = 10,
            A3 = 11,
            B3 = 12,
            A6 = 13,
            C4 = 14,
            C5 = 15,
            C6 = 16,
            _4A0 = 17,
            _2A0 = 18,
            A0 = 19,
            A1 = 20,
            A2 = 21,
            A4 = 1,
            A7 = 22,
            A8 = 23,
            A9 = 24,
            A10 = 25,
            ISOB0 = 26,
            ISOB1 = 27,
            ISOB2 = 28,
            ISOB3 = 12,
            ISOB4 = 6,
            ISOB5 = 29,
            ISOB6 = 7,
            ISOB7 = 30,
            ISOB8 = 31,
            ISOB9 = 32,
            ISOB10 = 33,
            JISB0 = 34,
            JISB1 = 35,
            JISB2 = 36,
            JISB3 = 37,
            JISB4 = 38,
            JISB5 = 2,
            JISB6 = 39,
            JISB7 = 40,
            JISB8 = 41,
            JISB9 = 42,
            JISB10 = 43,
            C0 = 44,
            C1 = 45,
            C2 = 46,
            C3 = 47,
            C7 = 48,
            C8 = 49,
            C9 = 50,
            C10 = 51,
            USStatement = 52,
            BusinessCard = 53
        }

        /// <summary>
        /// Property IDs derived from WIA_PROPERTIES. WIA_DPS_FIRST works out to 1024 + 2050 = 3074,
        /// so the capabilities ID is 3086, status 3087, select 3088 and pages 3096.
        /// </summary>
        const int
            DEVICE_PROPERTY_DOCUMENT_HANDLING_CAPABILITIES_ID = (int)WIA_PROPERTIES.WIA_DPS_FIRST + 12,
            DEVICE_PROPERTY_DOCUMENT_HANDLING_STATUS_ID = (int)WIA_PROPERTIES.WIA_DPS_DOCUMENT_HANDLING_STATUS,
            DEVICE_PROPERTY_DOCUMENT_HANDLING_SELECT_ID = (int)WIA_PROPERTIES.WIA_DPS_DOCUMENT_HANDLING_SELECT,
            DEVICE_PROPERTY_PAGES_ID = (int)WIA_PROPERTIES.WIA_DPS_FIRST + 22;







        private string message;
        /// <summary>
        /// Text shown in the progress window by ftpGonder, getFile and deleteFile. The constructor
        /// sets a default message, and a caller can overwrite it before starting a transfer.
        /// </summary>
        public string messageValue
        {
            get { return message; }
            set { message = value; }
        }


        /// <summary>
        /// Subscribes the acquire handler before opening the data source manager, with the driver
        /// UI enabled. Because devices starts as null and string concatenation treats null as
        /// empty, two sources named A and B produce "A;B;" with a trailing separator. With no
        /// sources devices is "". On a TwainException it holds "Hata-001: " plus the message, so
        /// callers must tell that apart from a name list.
        /// </summary>
        public brirevan_twain()
        {
            messageValue = "Belge Yüklenirken Lütfen Bekleyin.";
            _twain32.AcquireCompleted += new EventHandler(_twain32_AcquireCompleted);


            try
            {
                _twain32.ShowUI = true;
                _twain32.OpenDSM();

                if (_twain32.SourcesCount > 0)
                {
                    for (int i = 0; i < _twain32.SourcesCount; i++)
                    {
                        devices += _twain32.GetSourceProductName(i) + ";";

                    }
                }
                else
                    devices = "";
             



            }
            catch (TwainException ex)
            {
                devices = "Hata-001: " + ex.Message;
            }






        }

        /// <summary>
        /// Returns the result of _twain32.checkSource() as text, with no exception handling of its
        /// own.
        /// </summary>
        public string checkDataSource()
        {
            return _twain32.checkSource().ToString();

        }




        /// <summary>
        /// Does a plain GET and returns the whole body as one string. OpenASPURL uses it to read
        /// the hidden form fields before posting back.
        /// </summary>
        string FormFirstHtml(string target_url)
        {
            WebClient client = new WebClient();

            using (Stream stream = client.OpenRead(target_url))
            {
                StreamReader reader = new StreamReader(stream);
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Finds the value attribute of an input element by its id. Because . does not match
        /// newlines, the tag must sit on one line. The greedy .* before value= makes the match use
        /// the last value attribute on that line that is still followed by /&gt;. Returns
        /// string.Empty when nothing matches.
        /// </summary>
        string FindColumnValue(string pageHtml, string columnName)
        {
            const string FORM_DOM_TEMP = @"<input.*id=""{0}"".*value=""(?<deger>.*?)"".*/>";

            string matchstr = string.Format(FORM_DOM_TEMP, columnName);
            Regex m = new Regex(matchstr, RegexOptions.IgnoreCase);
            Match mvalue = m.Match(pageHtml);

            // Regex.Match returns an unsuccessful Match rather than null, so the named group's
            // Success flag is what chooses between the captured value and string.Empty.
            if ((mvalue != null) && (mvalue.Groups["deger"].Success) && (mvalue.Groups.Count > 0))
            {
                return mvalue.Groups["deger"].Value;
            }
            return string.Empty;
        }

        /// <summary>
        /// Same approach for a td element's inner text. The lazy group stops at the first
        /// &lt;/td&gt;, so any markup inside the cell comes back raw, and a missing cell gives
        /// string.Empty.
        /// </summary>
        string FindTDValue(string pageHtml, string columnName)
        {
            const string FORM_DOM_TEMP = @"<td id=""{0}"".*>(?<deger>.*?)</td>";

            string matchstr = string.Format(FORM_DOM_TEMP, columnName);
            Regex m = new Regex(matchstr, RegexOptions.IgnoreCase);
            Match mvalue = m.Match(pageHtml);

            if ((mvalue != null) && (mvalue.Groups["deger"].Success) && (mvalue.Groups.Count > 0))
            {
                return mvalue.Groups["deger"].Value;
            }
            return string.Empty;
        }

        /// <summary>
        /// Imitates an ASP.NET WebForms postback. It first GETs the page to read __VIEWSTATE,
        /// __EVENTVALIDATION and RadScriptManager1_TSM. It then POSTs those back with the three
        /// caller fields and __EVENTTARGET set to target_event_name, and returns the text of the
        /// ContentPlaceHolder1_sonuc cell. Any exception's message is returned in place of a
        /// result, so success and failure share one string channel.
        /// </summary>
        public string OpenASPURL(string target_url, string target_event_name, string p1_name, string p1_value, string p2_name, string p2_value, string p3_name, string p3_value)
        {
            try
            {
                #region 首次打开
                string firstHtml = FormFirstHtml(target_url);// 首次打开页面 获取html。以便获得隐藏域的值。
                                                             //__viewstate和_EVENTVALIDATION的值 获取
                string viewState = FindColumnValue(firstHtml, "__VIEWSTATE");
                string eventValidation = FindColumnValue(firstHtml, "__EVENTVALIDATION");
                string RadScriptManager = FindColumnValue(firstHtml, "RadScriptManager1_TSM");
                #endregion

                // Each name and value is URL-encoded and the pairs are joined with & into the form
                // body. A hidden field missing from the page is posted as an empty value, because
                // the lookup returns string.Empty.
                string paramString = string.Format("{0}={1}", HttpUtility.UrlEncode(p1_name), HttpUtility.UrlEncode(p1_value));
                paramString += string.Format("&{0}={1}", HttpUtility.UrlEncode(p2_name), HttpUtility.UrlEncode(p2_value));
                paramString += string.Format("&{0}={1}", HttpUtility.UrlEncode(p3_name), HttpUtility.UrlEncode(p3_value));
                paramString += string.Format("&{0}={1}", HttpUtility.UrlEncode("RadScriptManager1_TSM"), HttpUtility.UrlEncode(RadScriptManager));
                paramString += string.Format("&{0}={1}", HttpUtility.UrlEncode("__EVENTTARGET"), HttpUtility.UrlEncode(target_event_name));
                paramString += string.Format("&{0}={1}", HttpUtility.UrlEncode("__EVENTARGUMENT"), HttpUtility.UrlEncode(string.Empty));
                paramString += string.Format("&{0}={1}", HttpUtility.UrlEncode("__VIEWSTATE"), HttpUtility.UrlEncode(viewState));
                paramString += string.Format("&{0}={1}", HttpUtility.UrlEncode("__EVENTVALIDATION"), HttpUtility.UrlEncode(eventValidation));

                // ContentLength must be the byte count of the UTF-8 payload, which can exceed the
                // character count when non-ASCII text is present.
                byte[] payload = Encoding.UTF8.GetBytes(paramString);

                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(target_url);
                req.Method = "POST";
                req.ContentType = "application/x-www-form-urlencoded";
                req.ContentLength = payload.Length;
                // A WebProxy with a null address has no proxy server, so the request goes straight
                // to target_url.
                req.Proxy = new WebProxy((string)null, true);
                // The container starts empty. The earlier GET used a separate WebClient, so none
                // of its cookies are sent with this post.
                req.CookieContainer = new CookieContainer();

                using (Stream outStream = req.GetRequestStream())
                {
                    outStream.Write(payload, 0, payload.Length);
                }

                #region 得到回复对象
                HttpWebResponse response = (HttpWebResponse)(req.GetResponse());
                string html = string.Empty;
                using (Stream stream = response.GetResponseStream())
                {
                    StreamReader reader = new StreamReader(stream);
                    html = reader.ReadToEnd();
                }
                #endregion

                // Gives string.Empty if the response has no such cell.
                return FindTDValue(html, "ContentPlaceHolder1_sonuc");
            }
            catch(Exception ex)
            {
                return ex.Message;
            }


        }

        /// <summary>
        /// Decodes the base64 text, writes it under c:\brirevan\baro9\ as name.extension, returns
        /// the full path and opens the file with its default application. Invalid base64, a name
        /// that resolves outside that folder, or a failed write (for example, a missing folder) all
        /// return "1" and open nothing.
        /// </summary>
        public string getFileFromByte(string ls_byte_array, string ls_file_name, string ls_extension)
        {
            string open = "true";
            string response = null;
            string localPath = "";

            try
            {
                byte[] fileContent = Convert.FromBase64String(ls_byte_array);
                localPath = CombineWithin(@"c:\brirevan\baro9\", ls_file_name + "." + ls_extension);
                System.IO.File.WriteAllBytes(localPath, fileContent);

                response = localPath;
            }
            catch (Exception)
            {
                response = "1";
                open = "false";
            }
            finally
            {
                // The open flag stays "true" only after a successful write. An exception from
                // Process.Start here is not caught and reaches the caller.
                if (open == "true")
                {
                    Process.Start(localPath);
                }
            }

            return response;
        }

        /// <summary>
        /// Delegates to MarkupConverter. Any exception becomes "HATA : " plus its message instead
        /// of being thrown.
        /// </summary>
        public string ConvertRtfToHtml(string rtfText)
        {
            string response = null;

            try
            {

                MarkupConverter.IMarkupConverter converter = new MarkupConverter.MarkupConverter();

                response = converter.ConvertRtfToHtml(rtfText);
            }
            catch (Exception ex)
            {
                response = "HATA : " + ex.Message;
            }


            return response;
        }

        /// <summary>
        /// Runs when a TWAIN acquisition finishes and sets sonuc to "0" if at least one image was
        /// captured, otherwise to an error text.
        /// </summary>
        void _twain32_AcquireCompleted(object sender, EventArgs e)
        {
            if (_twain32.ImageCount > 0)
            {
                sonuc = "0";
              
            }
            else
                sonuc = "Hata: Taranan resim bulunamadı.";
        }

       
        /// <summary>
        /// Calls CloseDataSource on the TWAIN session, which selectSource also calls before
        /// switching sources. Returns "0" or the exception's message.
        /// </summary>
        public string closeDSM()
        {
            try
            {
                _twain32.CloseDataSource();
                return "0";

            }
            catch (Exception ea)
            {
                return ea.Message;
            }
        }



        /// <summary>
        /// Looks for an exact product-name match. Because id is overwritten on every hit, the last
        /// of several identically named sources wins. It closes any open source before changing
        /// SourceIndex and opening the new one. In non-TWAIN mode it returns an error text and
        /// leaves the scanner untouched.
        /// </summary>
        public string selectSource(string scannerName)
        {
            if (wiaOrTwain == "twain")
            {


                int id = -1;
                try
                {
                    for (int i = 0; i < _twain32.SourcesCount; i++)
                    {
                        if (_twain32.GetSourceProductName(i) == scannerName)
                            id = i;
                    }
                    if (id == -1)
                        return "Hata: Belirtilen tarayıcı bulunamadı.";

                    _twain32.CloseDataSource();
                    _twain32.SourceIndex = id;
                    _twain32.OpenDataSource();
                }
                catch (TwainException ex)
                {
                    return "Hata: " + ex.Message;
                }

                return "0";
            }
            else
            {
                return "Hata: Wia ile tarama yaparken kaynağı seçmenize gerek yoktur.";
            }
        }

        /// <summary>
        /// The resolution goes through Convert.ToInt32, and the pixel type is parsed by TwPixelType
        /// member name (case-sensitive) or by its numeric value. The "8Hata" prefix marks a
        /// TwainException; the "9Hata" prefix marks any other failure, such as a non-numeric
        /// resolution or an unknown pixel type name.
        /// </summary>
        public string setProp(string resolution, string _pixelType)
        {
            try
            {

                _twain32.SetResolutions(Convert.ToInt32(resolution));
                _twain32.SetPixelType((TwPixelType)Enum.Parse(typeof(TwPixelType), _pixelType));

            }
            catch (TwainException ex)
            {

                return "8Hata: " + ex.Message;
            }
            catch (Exception ex)
            {
                return "9Hata: " + ex.Message;
            }
            return "0";
        }

        /// <summary>
        /// Uploads the local file at tempPath to ftpPath while showing the progress form.
        /// transferTip chooses plain FTP, SFTP checked against the given host key fingerprint, or
        /// SFTP on port 2222. On success it returns "0" and, when dosyaAc is true (the default),
        /// opens the local file.
        /// </summary>
        public string ftpGonder(string transferTip, string ip, string userName, string pass, string ftpPath, string tempPath, string fingerPrint,bool dosyaAc = true)
        {
            string response = "";

            try
            {
                form = new Form1();

                form.setLabel(messageValue);
                form.Show();
                form.Refresh();


                SessionOptions sessionOptions = null;

                if (transferTip == "FTP")
                {
                    sessionOptions = new SessionOptions
                    {
                        Protocol = Protocol.Ftp,
                        HostName = ip,
                        UserName = userName,
                        Password = pass,
                    };

                }
                else if(transferTip == "SFTP")
                {
                    sessionOptions = new SessionOptions
                    {
                        Protocol = Protocol.Sftp,
                        HostName = ip,
                        UserName = userName,
                        Password = pass,
                        SshHostKeyFingerprint = fingerPrint,
                    };


                }
                else if(transferTip == "SFTP2222")
                {
                    sessionOptions = new SessionOptions
                    {
                        Protocol = Protocol.Sftp,
                        HostName = ip,
                        UserName = userName,
                        Password = pass,
                        SshHostKeyFingerprint = fingerPrint,
                        PortNumber = 2222,
                    };


                }

                using (Session session = new Session())
                {
                    // The handler is attached before Open and PutFiles so progress reaches the
                    // form created above.
                    session.FileTransferProgress += new FileTransferProgressEventHandler(this.SessionFileTransferProgress);

                    session.Open(sessionOptions);

                    // Sets the session's timeout to 60 seconds.
                    session.Timeout = new TimeSpan(0, 0, 0, 60, 0);

                    TransferOptions transferOptions = new TransferOptions();
                    transferOptions.TransferMode = TransferMode.Binary;

                    // Check() throws if any file failed to transfer, which sends control to the
                    // catch block so the error text is returned.
                    session.PutFiles(tempPath, ftpPath).Check();

                    response = "0";

                }
            }

            catch (Exception ex)
            {
                // Clearing dosyaAc keeps the finally block from opening the file after a failure.
                // The return inside catch still runs finally, which closes the form.
                response = "Belge sunucuya kayıt edilemedi. ( " + ex.Message + " )";
                dosyaAc = false;
                return response;
            }
            finally
            {
                if (dosyaAc)
                    Process.Start(tempPath);
                form.Close();
                form = null;
            }
        

            return response;
        }





        /// <summary>
        /// Downloads ftpPath + fileName by plain concatenation, so ftpPath needs its own trailing
        /// separator. The file goes to the Internet cache folder, or the temp folder when that path
        /// is empty. On success it returns the local path with response "0". On failure it returns
        /// "HATA : " with the message, IP and user name, and response "1". The file is opened only
        /// when open is exactly "true".
        /// </summary>
        public string getFile(string ftpType, string ip, string userName, string pass, string ftpPath, string fileName, out string response, string fingerPrint, string open)
        {

            string donen = null, tempPath = null;
            form = new Form1();

            form.setLabel(messageValue);
            form.Show();
            form.Refresh();

            bool dosyaAc = true;

            try
            {
                SessionOptions sessionOptions;

                if (ftpType == "FTP")
                {
                    sessionOptions = new SessionOptions
                    {
                        Protocol = Protocol.Ftp,
                        HostName = ip,
                        UserName = userName,
                        Password = pass
                    };
                }
                else if (ftpType == "SFTP")
                {
                    sessionOptions = new SessionOptions
                    {
                        Protocol = Protocol.Sftp,
                        HostName = ip,
                        UserName = userName,
                        Password = pass,
                        SshHostKeyFingerprint = fingerPrint,
                    };
                }
                else if (ftpType == "SFTP2222")
                {
                    sessionOptions = new SessionOptions
                    {
                        Protocol = Protocol.Sftp,
                        HostName = ip,
                        UserName = userName,
                        Password = pass,
                        SshHostKeyFingerprint = fingerPrint,
                        PortNumber = 2222,
                    };
                }
                else
                {
                    sessionOptions = null;
                }

                using (Session session = new Session())
                {
                    session.FileTransferProgress += new FileTransferProgressEventHandler(this.SessionFileTransferProgress);

                    session.Open(sessionOptions);

                    session.Timeout = new TimeSpan(0, 0, 0, 60, 0);

                    TransferOptions transferOptions = new TransferOptions();
                    transferOptions.TransferMode = TransferMode.Binary;

                    string cacheFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.InternetCache);
                    // CombineWithin keeps fileName inside the chosen folder. A name such as
                    // ..\x.pdf resolves outside it, throws, and is reported through the catch
                    // block.
                    tempPath = CombineWithin(cacheFolder == "" ? Path.GetTempPath() : cacheFolder, fileName);

                    session.GetFiles(ftpPath + fileName, tempPath).Check();
                    donen = tempPath;
                    response = "0";
                }
                

            }
            catch (Exception ex)
            {
                donen = "HATA : " + ex.Message + " (IP:" + ip + " - UserName:" + userName + ")";
                response = "1";
                dosyaAc = false;
            }
            finally
            {

                // dosyaAc is false after a failure, so tempPath is only opened after a successful
                // download.
                if (dosyaAc && open == "true")
                {
                    Process.Start(tempPath);
                }
                form.Close();
                form = null;
            }

            return donen;

        }

        /// <summary>
        /// Lists a remote directory without a form or progress handler. It keeps entries whose
        /// FileType text equals fileType, or every entry when fileType is "*". Matches are joined
        /// with a trailing separator, so a.pdf and b.pdf give "a.pdf;b.pdf;". On error it returns
        /// "HATA : " plus the message, with response "1".
        /// </summary>
        public string getDirectoryList(string ftpType, string ip, string userName, string pass, string ftpPath, string fileType, out string response, string fingerPrint)
        {

            string donen = null;


            try
            {
                SessionOptions sessionOptions;

                if (ftpType == "FTP")
                {
                    sessionOptions = new SessionOptions
                    {
                        Protocol = Protocol.Ftp,
                        HostName = ip,
                        UserName = userName,
                        Password = pass
                    };
                }
                else if (ftpType == "SFTP")
                {
                    sessionOptions = new SessionOptions
                    {
                        Protocol = Protocol.Sftp,
                        HostName = ip,
                        UserName = userName,
                        Password = pass,
                        SshHostKeyFingerprint = fingerPrint,
                    };
                }
                else if (ftpType == "SFTP2222")
                {
                    sessionOptions = new SessionOptions
                    {
                        Protocol = Protocol.Sftp,
                        HostName = ip,
                        UserName = userName,
                        Password = pass,
                        SshHostKeyFingerprint = fingerPrint,
                        PortNumber = 2222,
                    };
                }
                else
                {
                    sessionOptions = null;
                }

                using (Session session = new Session())
                {

                    session.Open(sessionOptions);

                    session.Timeout = new TimeSpan(0, 0, 0, 60, 0);

                    TransferOptions transferOptions = new TransferOptions();
                    transferOptions.TransferMode = TransferMode.Binary;

                    RemoteDirectoryInfo list = session.ListDirectory(ftpPath);


                    foreach (RemoteFileInfo f in list.Files)
                    {
                        if (fileType == f.FileType.ToString() || fileType == "*")
                        {
                            donen += f.Name + ";";
                        }
                    }

                    // With no matches donen is still null, so it becomes ";" and callers always
                    // receive a non-null string.
                    donen = donen==null ? ";" : donen;


                    response = "0";
                }




            }
            catch (Exception ex)
            {
                donen = "HATA : " + ex.Message;
                response = "1";
            }


            return donen;
        }

        /// <summary>
        /// Removes ftpPath + file, again by plain concatenation. fingerPrint defaults to null, so
        /// the SFTP modes need it passed explicitly. Returns "0" with response "0", or the error
        /// text with response "1", and closes the progress form either way.
        /// </summary>
        public string deleteFile(string ftpType, string ip, string userName, string pass, string ftpPath, string file, out string response, string fingerPrint = null)
        {

            string donen = "";

            form = new Form1();

            form.setLabel(messageValue);
            form.Show();
            form.Refresh();

            try
            {
                SessionOptions sessionOptions;

                if (ftpType == "FTP")
                {
                    sessionOptions = new SessionOptions
                    {
                        Protocol = Protocol.Ftp,
                        HostName = ip,
                        UserName = userName,
                        Password = pass
                    };

                }
                else if (ftpType == "SFTP")
                {
                    sessionOptions = new SessionOptions
                    {
                        Protocol = Protocol.Sftp,
                        HostName = ip,
                        UserName = userName,
                        Password = pass,
                        SshHostKeyFingerprint = fingerPrint,
                    };
                }
                else if (ftpType == "SFTP2222")
                {
                    sessionOptions = new SessionOptions
                    {
                        Protocol = Protocol.Sftp,
                        HostName = ip,
                        UserName = userName,
                        Password = pass,
                        SshHostKeyFingerprint = fingerPrint,
                        PortNumber = 2222,
                    };
                }
                else
                {
                    sessionOptions = null;
                }



                using (Session session = new Session())
                {

                    session.Open(sessionOptions);

                    session.Timeout = new TimeSpan(0, 0, 0, 60, 0);

                    TransferOptions transferOptions = new TransferOptions();
                    transferOptions.TransferMode = TransferMode.Binary;


                    session.RemoveFiles(ftpPath + file).Check();

                    donen = "0";
                    response = "0";
                }
            }
            catch (Exception ex)
            {
                donen = "HATA : " + ex.Message ;
                response = "1";
            }
            finally
            {
                form.Close();
                form = null;
            }

            return donen;
        }

        /// <summary>
        /// Resolves relativePath against baseFolder and rejects any result outside it. The
        /// separator is appended so that a sibling such as c:\brirevan\baro9x\ cannot pass the
        /// prefix test. For example, ..\a.txt under c:\brirevan\baro9\ resolves to
        /// c:\brirevan\a.txt and throws ArgumentException. An absolute relativePath replaces the
        /// root in Path.Combine and passes only if it lies inside the root. The comparison ignores
        /// case, as Windows paths do.
        /// </summary>
        private static string CombineWithin(string baseFolder, string relativePath)
        {
            string root = Path.GetFullPath(baseFolder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(Path.Combine(root, relativePath));
            if (!full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Geçersiz dosya adı.");
            return full;
        }

        /// <summary>
        /// Turns WinSCP's OverallProgress fraction into a percentage. For example, 0.375 gives
        /// 37.5, which Convert.ToInt32 rounds to the even 38. It writes to the shared form, so it
        /// must only fire while a transfer method holds a live window.
        /// </summary>
        private void SessionFileTransferProgress(object sender, FileTransferProgressEventArgs e)
        {

            form.setProgress(Convert.ToInt32(e.OverallProgress * 100));


        }



        /// <summary>
        /// WIA property ID bases. Each FIRST value adds 1024 to the one before it: 2, 1026, 2050
        /// and 3074.
        /// </summary>
        private class WIA_PROPERTIES
        {
            public const uint WIA_RESERVED_FOR_NEW_PROPS = 1024;
            public const uint WIA_DIP_FIRST = 2;
            public const uint WIA_DPA_FIRST = (WIA_RESERVED_FOR_NEW_PROPS + WIA_DIP_FIRST);
            public const uint WIA_DPC_FIRST = (WIA_RESERVED_FOR_NEW_PROPS + WIA_DPA_FIRST);
            public const uint WIA_DPS_FIRST = (WIA_RESERVED_FOR_NEW_PROPS + WIA_DPC_FIRST);
            // Define WIA property IDs here, because WIA header files are
            // not yet updated with this information.
            public const uint WIA_DPS_DOCUMENT_HANDLING_STATUS = (WIA_DPS_FIRST + 13);
            public const uint WIA_DPS_DOCUMENT_HANDLING_SELECT = (WIA_DPS_FIRST + 14);
        }
        /// <summary>
        /// WIA_ERROR_PAPER_EMPTY works out to 0x80210003, an HRESULT-style error code.
        /// </summary>
        private class WIA_ERRORS
        {
            public const uint BASE_VAL_WIA_ERROR = 0x80210000;
            public const uint WIA_ERROR_PAPER_EMPTY = (BASE_VAL_WIA_ERROR + 3);
        }
        /// <summary>
        /// Bit flag tested against the document handling status property.
        /// </summary>
        private class WIA_DPS_DOCUMENT_HANDLING_STATUS
        {
            public const uint FEED_READY = 0x00000001;
        }
        /// <summary>
        /// Values written to the document handling select property; they match
        /// DeviceDocumentHandling.
        /// </summary>
        private class WIA_DPS_DOCUMENT_HANDLING_SELECT
        {
            public const uint FEEDER = 0x00000001;
            public const uint FLATBED = 0x00000002;
        }

        /// <summary>
        /// Linear search over the WIA property collection, returning the first property with the
        /// given ID or null.
        /// </summary>
        public static Property FindProperty(Properties properties, int propertyId)
        {
            foreach (Property p in properties)
            {
                if (p.PropertyID == propertyId)
                    return p;
            }
            return null;
        }
        /// <summary>
        /// Returns null when the device has no such property, so callers must handle a missing
        /// value.
        /// </summary>
        public static object GetDeviceProperty(Device device, int propertyId)
        {
            Property p = FindProperty(device.Properties, propertyId);
            return (p != null) ? p.Value : null;
        }
        /// <summary>
        /// A missing property is ignored without error. The value is passed by ref because the COM
        /// setter for Property.Value takes it that way.
        /// </summary>
        public static void SetDeviceProperty(Device device, int propertyId, object value)
        {
            Property p = FindProperty(device.Properties, propertyId);
            if (p != null)
                p.set_Value(ref value);
        }

        /// <summary>
        /// Reads the capability mask, using 0 when the property is absent, which disables any
        /// change. For example, Feeder (1) with capabilities 3 gives 1 &amp; 3 = 1, so pages is set
        /// to 1 and then select is set to 1. FlatBed (2) with capabilities 1 gives 0, so nothing is
        /// written. The unboxing cast expects the property value to be a boxed int.
        /// </summary>
        public static void SelectDeviceDocumentHandling(
            Device device, DeviceDocumentHandling handling)
        {
            int iHandling = (int)handling;
            int iCapabilities = (int)(GetDeviceProperty(
                device, DEVICE_PROPERTY_DOCUMENT_HANDLING_CAPABILITIES_ID) ?? 0);
            if ((iHandling & iCapabilities) != 0)
            {
                if ((iHandling & (int)DeviceDocumentHandling.Feeder) != 0)
                    // Set the page count to 1 before selecting the feeder,
                    // some drivers report a larger number here.
                    SetDeviceProperty(
                        device, DEVICE_PROPERTY_PAGES_ID, 1);

                SetDeviceProperty(device,
                    DEVICE_PROPERTY_DOCUMENT_HANDLING_SELECT_ID, iHandling);
            }
        }











        /// <summary>
        /// Stacks firstImage above secondImage with a one-pixel gap, using the wider of the two
        /// widths. For example, 100x50 and 80x30 give a 100x81 bitmap, with the second image drawn
        /// at y = 51. Uncovered pixels stay transparent in the new ARGB bitmap. The caller owns the
        /// returned bitmap and must dispose it.
        /// </summary>
        public static Bitmap MergeTwoImages(Image firstImage, Image secondImage)
        {
            if (firstImage == null)
            {
                throw new ArgumentNullException("firstImage");
            }

            if (secondImage == null)
            {
                throw new ArgumentNullException("secondImage");
            }

            int outputImageWidth = firstImage.Width > secondImage.Width
                ? firstImage.Width
                : secondImage.Width;

            int outputImageHeight = firstImage.Height + secondImage.Height + 1;


            Bitmap outputImage = new Bitmap(
                outputImageWidth,
                outputImageHeight,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            using (Graphics graphics = Graphics.FromImage(outputImage))
            {
                graphics.DrawImage(
                    firstImage,
                    new Rectangle(new Point(), firstImage.Size),
                    new Rectangle(new Point(), firstImage.Size),
                    GraphicsUnit.Pixel);

                graphics.DrawImage(
                    secondImage,
                    new Rectangle(new Point(0, firstImage.Height + 1), secondImage.Size),
                    new Rectangle(new Point(), secondImage.Size),
                    GraphicsUnit.Pixel);
            }

            return outputImage;
        }




        /// <summary>
        /// Scales the image to exactly the requested size without keeping the aspect ratio. The
        /// caller owns the new bitmap and must dispose it.
        /// </summary>
        public Image resizeImage(Image imgToResize, Size size)
        {

            return new Bitmap(imgToResize, size);



        }





    }
}
