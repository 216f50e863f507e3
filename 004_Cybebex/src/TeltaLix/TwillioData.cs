/*
 * Reads the form fields of an incoming call request from a Hashtable and picks which number to
 * show. The constructor copies each known key into a string field and uses an empty string when
 * the key is missing. NumberToDisplay then chooses between callerId and calledId, and each of
 * these falls back through a chain of fields when the first one is blank.
 */
using System;

namespace TeltaLix
{
    public class TwillioData
    {

        /// <summary>
        /// Keys must match exactly as written. A key that is present must have a non-null value,
        /// since ToString is called on it. Extra keys in the table are ignored.
        /// </summary>
        public TwillioData(System.Collections.Hashtable postvardata)
        {
            ApplicationSid = postvardata.ContainsKey("ApplicationSid") ? postvardata["ApplicationSid"].ToString() : "";
            Direction = postvardata.ContainsKey("Direction") ? postvardata["Direction"].ToString() : "";
            To = postvardata.ContainsKey("To") ? postvardata["To"].ToString() : "";
            Caller = postvardata.ContainsKey("Caller") ? postvardata["Caller"].ToString() : "";
            AccountSid = postvardata.ContainsKey("AccountSid") ? postvardata["AccountSid"].ToString() : "";
            CallStatus = postvardata.ContainsKey("CallStatus") ? postvardata["CallStatus"].ToString() : "";
            ApiVersion = postvardata.ContainsKey("ApiVersion") ? postvardata["ApiVersion"].ToString() : "";
            Called = postvardata.ContainsKey("Called") ? postvardata["Called"].ToString() : "";
            From = postvardata.ContainsKey("From") ? postvardata["From"].ToString() : "";
            CallSid = postvardata.ContainsKey("CallSid") ? postvardata["CallSid"].ToString() : "";
            Source = postvardata.ContainsKey("Source") ? postvardata["Source"].ToString() : "";
            Target = postvardata.ContainsKey("Target") ? postvardata["Target"].ToString() : "";
            CalledCity = postvardata.ContainsKey("CalledCity") ? postvardata["CalledCity"].ToString() : "";
            CalledCountry = postvardata.ContainsKey("CalledCountry") ? postvardata["CalledCountry"].ToString() : "";
            ToState = postvardata.ContainsKey("ToState") ? postvardata["ToState"].ToString() : "";
            FromCity = postvardata.ContainsKey("FromCity") ? postvardata["FromCity"].ToString() : "";
            CallerCountry = postvardata.ContainsKey("CallerCountry") ? postvardata["CallerCountry"].ToString() : "";
            FromState = postvardata.ContainsKey("FromState") ? postvardata["FromState"].ToString() : "";
            ToCountry = postvardata.ContainsKey("ToCountry") ? postvardata["ToCountry"].ToString() : "";
            CalledZip = postvardata.ContainsKey("CalledZip") ? postvardata["CalledZip"].ToString() : "";
            ToZip = postvardata.ContainsKey("ToZip") ? postvardata["ToZip"].ToString() : "";
            FromCountry = postvardata.ContainsKey("FromCountry") ? postvardata["FromCountry"].ToString() : "";
            FromZip = postvardata.ContainsKey("FromZip") ? postvardata["FromZip"].ToString() : "";
            CallerCity = postvardata.ContainsKey("CallerCity") ? postvardata["CallerCity"].ToString() : "";
            ToCity = postvardata.ContainsKey("ToCity") ? postvardata["ToCity"].ToString() : "";
            CallerZip = postvardata.ContainsKey("CallerZip") ? postvardata["CallerZip"].ToString() : "";
            CalledState = postvardata.ContainsKey("CalledState") ? postvardata["CalledState"].ToString() : "";
        }

        public string ApplicationSid;
        public string Direction;
        public string To;
        public string Caller;
        /// <summary>
        /// Twillio Account Sid
        /// </summary>
        public string AccountSid;
        public string CallStatus;
        public string ApiVersion;
        public string Called;
        /// <summary>
        /// If it is an offnet call, this is in the clear text and with e164 according to the ITSP
        /// </summary>
        public string From;
        public string CallSid;
        public string Source;
        public string Target;
        public string CalledCity;
        public string CalledCountry;
        public string ToState;
        public string FromCity;
        public string CallerCountry;
        public string FromState;
        public string ToCountry;
        public string CalledZip;
        public string ToZip;
        public string FromCountry;
        public string FromZip;
        public string CallerCity;
        public string ToCity;
        public string CallerZip;
        public string CalledState;

        /// <summary>
        /// Chooses by the first character of From. A leading "+" selects callerId; anything else,
        /// including an empty From, selects calledId. Example: From "+100" shows the caller side,
        /// while From "100" shows the called side. StartsWith compares using the current culture.
        /// </summary>
        public string NumberToDisplay
        {
            get
            {
                string ret = string.Empty;

                if (From.StartsWith("+", StringComparison.CurrentCulture))
                {
                    return callerId;
                }
                else
                {
                    return calledId;
                }
            }
        }

        /// <summary>
        /// Tries Source, then Caller, then From, and takes the first one that is not null, empty or
        /// whitespace. When all three are blank it returns a fixed fallback number, so the result
        /// is never blank. Example: Source "" and Caller "200" give "200".
        /// </summary>
        public string callerId
        {
            get
            {
                string ret = Source;
                if (string.IsNullOrWhiteSpace(ret))
                {
                    if (!string.IsNullOrWhiteSpace(Caller))
                    {
                        ret = Caller;
                    }
                    else if (!string.IsNullOrWhiteSpace(From))
                    {
                        ret = From;
                    }
                    else
                    {
                        ret = "+15555550100";
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Tries To, then Target, then Called. Unlike callerId it has no fixed fallback, so when
        /// all three are blank it returns To unchanged, which may be empty or whitespace. Example:
        /// To " ", Target "" and Called "300" give "300".
        /// </summary>
        public string calledId
        {
            get
            {
                string ret = To;
                if (string.IsNullOrWhiteSpace(ret))
                {
                    if (!string.IsNullOrWhiteSpace(Target))
                    {
                        ret = Target;
                    }
                    else if (!string.IsNullOrWhiteSpace(Called))
                    {
                        ret = Called;
                    }
                }

                return ret;

            }
        }
    }
}
