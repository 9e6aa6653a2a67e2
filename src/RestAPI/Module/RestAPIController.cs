/*
 * Connects the game's locally stored progress to a REST backend: it signs the player in, pulls
 * saved progress down and pushes it back up. InitUserInfo picks an account path (offline, a
 * Facebook class record, or a user named after the device), and every request goes through the
 * APIModule built by InitModule, with replies handed to success or failure callbacks. Progress
 * travels as one JSON snapshot of many GarnoviaPrefs keys: GetLocalDataJSON builds it, UploadData
 * Base64-encodes it into a data field, and SaveUserData writes it back into prefs. The object ID
 * and session token live in a JSON record under LOCAL_KEY_USERDATA kept by SaveUserInfo, while the
 * Facebook record's ID is held in _objectID. Server time is fetched once through a cloud function
 * and then advanced locally by a one-second coroutine.
 */
using System;
using System.Linq;
using System.Collections;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using UnityEngine;
using System.Net.Security;
using System.Net;
using MiniJSONDecode;

namespace RestAPI.Module
{
    /// <summary>
    /// Unity adds a DoOnMainThread component to the same GameObject when this one is added, and
    /// won't remove it while this one is present.
    /// </summary>
    [RequireComponent(typeof(DoOnMainThread))]
    public class RestAPIController : GarnoviaMonoBehaviour
    {
        #region Url Section
        /// <summary>
        /// Paths appended to the APIModule's base address. Class names such as URL_FACEBOOK carry
        /// their own leading slash because the class methods concatenate them straight after
        /// URL_CLASSES, giving /classes/Facebook.
        /// </summary>
        private const string URL_USER = "/users";
        private const string URL_CLASSES = "/classes";
        private const string URL_FUNCTIONS = "/functions";
        private const string URL_LOGIN = "/login";
        private const string URL_FACEBOOK = "/Facebook";
        #endregion

        #region Pref Save Const
        public const int PREF_SAVE_DATA_VERSION = 1;
        #endregion

        #region Parameter Constance
        /// <summary>
        /// Doubled braces are literal braces for string.Format; key username and value abc yield
        /// ?where={"username":"abc"}. The value is inserted exactly as given.
        /// </summary>
        private const string PARAM_URL_QUERY_MESSAGE = "?where={{\"{0}\":\"{1}\"}}";
        /// <summary>
        /// Same query shape with the field fixed to facebookID; RetrievingFacebookUser uses it to
        /// find the Facebook class record.
        /// </summary>
        private const string PARAM_URL_QUERY_FACEBOOK_MESSAGE = "?where={{\"facebookID\":\"{0}\"}}";
        /// <summary>
        /// Prefs key holding the stored user record (object ID, session token and whatever else the
        /// first stored reply held) as JSON text; its presence is what sends InitUserInfo down the
        /// login path.
        /// </summary>
        private const string LOCAL_KEY_USERDATA = "PARSE_USERDATA";
        private const string LOCAL_KEY_FACEBOOK_DATA = "PARSE_FACEBOOK_DATA";
        #endregion

        #region Pref key
        /// <summary>
        /// These prefs keys are copied one by one into the uploaded snapshot by GetLocalData and
        /// GetLocalDataJSON and back out by SaveUserData, so a new saved value has to be added to
        /// all three.
        /// </summary>
        private const string CDC_STORAGE_AMOUNT = "CombatDataCenter_storedCompanion_numberOf_";
        private const string CURRENT_LEVEL = "currentLevel";
        private const string PLAYER_XP_DATA_XP = "PlayerXPData_XP";
        private const string PREF_HERO_DATA = "PREF_HERO_DATA";
        private const string PREF_PLAYER_SPECIAL_WARRIOR_UNLOCK = "PREF_PLAYER__SPECIAL_WARRIOR_UNLOCK";
        private const string PREF_PLAYER_HIGHSCORE = "PREF_PLAYER_HIGHSCORE";
        private const string PREF_PLAYER_MAXIMUM_COMBO = "PREF_PLAYER_MAXIMUM_COMBO";
        private const string PREF_PLAYER_STATUS_DATA = "PREF_PLAYER_STATUS_DATA";
        private const string PREF_PLAYER_WORLD_UNLOCK = "PREF_PLAYER_WORLD_UNLOCK";
        private const string PREF_WARRIOR_DATA = "PREF_WARRIOR_DATA";
        private const string PREF_WARRIOR_SLOTS = "PREF_WARRIOR_SLOTS";
        private const string PREF_VIRTUAL_PURSE = "VirtualPurse";
        private const string PREF_HEART_TIMESTAMP_CONST = "hearts.timestamp";
        private const string PREF_TUTORIAL = "PREF_TUTORIAL_STATE";
        private const string PREF_LASTEST_FREE_SUMMONED = "PREF_LASTEST_FREE_SUMMON";
        private const string PARAM_DAILY_BONUS_DAY = "PARAM_DAILY_BONUS_DAY";
        private const string PREF_NEXT_FREE_SUMMONED = "PREF_NEXT_FREE_SUMMON";
        private const string PREF_NEXT_FREE_DAILY = "PREF_NEXT_FREE_DAILY";
        private const string PREF_NEXT_MASTER_TEAM = "PREF_NEXT_MASTER_TEAM";
        #endregion

        #region Parameter Const
        private const string PARAM_KEY_USERNAME = "username";
        private const string PARAM_KEY_PASSWORD = "password";
        private const string PARAM_KEY_OBJECT_ID = "objectId";
        /// <summary>
        /// Of the reply fields, objectId and sessionToken are the only two SaveUserInfo copies into
        /// the stored record.
        /// </summary>
        private const string PARAM_KEY_SESSION_TOKEN = "sessionToken";
        private const string PARAM_KEY_AUTH_DATA = "authData";
        private const string PARAM_KEY_DATA = "data";
        private const string PARAM_KEY_RESULTS = "results";
        private const string PARAM_KEY_CREATED_AT = "createdAt";
        private const string PARAM_KEY_FACEBOOK_ID = "facebookID";
        private const string PARAM_KEY_FACEBOOK_NAME = "facebookName";
        /// <summary>
        /// Keys of the nested object LinkFacebookAccount sends: authData, then facebook, then id,
        /// access_token and expiration_date.
        /// </summary>
        private const string PARAM_KEY_AUTH_FACEBOOK = "facebook";
        private const string PARAM_KEY_AUTH_FACEBOOK_ID = "id";
        private const string PARAM_KEY_AUTH_FACEBOOK_ACCESS_TOKEN = "access_token";
        private const string PARAM_KEY_AUTH_FACEBOOK_EXPIRATION_DATE = "expiration_date";
        /// <summary>
        /// Passed to failedCallback when no object ID (UpdateUser) or device identifier
        /// (RetrievingUser) is available.
        /// </summary>
        private const string TOOLTIP_NO_USER_DATA = "Error: You need to create new user before access the method.";
        /// <summary>
        /// Keys InitUserInfo hands to InitModule when no APIModule has been set up yet.
        /// </summary>
        private const string DEFAULT_APPLICATION_ID = "YOUR_APPLICATION_ID";
        private const string DEFAULT_REST_API_KEY = "YOUR_REST_API_KEY";
        private const string DEFAULT_MASTER_KEY = "YOUR_MASTER_KEY";
        /// <summary>
        /// Password shared by every device-named user; CreateUser and LoginUser both send it, so
        /// the device identifier alone tells those accounts apart.
        /// </summary>
        private const string PARAM_DEFAULT_USER_PASSWORD = "YOUR_DEFAULT_USER_PASSWORD";
        /// <summary>
        /// Empty-object and empty-array JSON used as defaults for missing prefs; CheckOldUser also
        /// treats a tutorial pref of exactly "{}" as no tutorial progress.
        /// </summary>
        private const string PARAM_DEFAULT_LOCAL_DICTIONARY_DATA = "{}";
        private const string PARAM_DEFAULT_LOCAL_ARRAY_DATA = "[]";
        /// <summary>
        /// Creation-time cutoff compared against an account's createdAt in InitUserInfo and
        /// CheckOldUser(string); accounts created before it are handled as old users.
        /// </summary>
        private const string STRING_DEFAULT_OLD_USER_1_1 = "2015-04-20T08:09:02.649Z";
        #endregion

        #region Formatting
        /// <summary>
        /// Server timestamp shape with T and Z as literal characters and three fractional digits;
        /// ConvertServerTime parses with it.
        /// </summary>
        private const string STRING_FORMAT_DATE = "yyyy-MM-ddTHH:mm:ss.fffZ";
        /// <summary>
        /// Login query appended to URL_LOGIN by LoginUser, with the device identifier and the
        /// default password filled in.
        /// </summary>
        private const string STRING_FORMAT_LOGIN_VALUE = "/?username={0}&password={1}";
        private const string STRING_FORMAT_DATA_VALUE = "{{\"{0}\":\"{1}\"}}";
        private const string STRING_FORMAT_DECODE_DATA_VALUE = "{{\"{0}\":{1}}}";
        private const string STRING_FORMAT_CREATE_USER_VALUE = "{{\"username\":\"{0}\",\"password\":\"{1}\", \"data\":\"{2}\"}}";
        private const string STRING_FORMAT_CREATE_FACEBOOK_USER_VALUE = "{{\"facebookID\":\"{0}\",\"facebookName\":\"{1}\", \"data\":\"{2}\"}}";
        #endregion

        #region Public Const
        /// <summary>
        /// When true, InitUserInfo and the upload and cloud-function entry points send nothing and
        /// call their callbacks at once, and GetServerTime returns the device clock.
        /// </summary>
        public bool isOfflineMode = false;
        /// <summary>
        /// Set in Awake to the most recent instance; a later instance replaces it without any
        /// check.
        /// </summary>
        public static RestAPIController instance;
        #endregion

        #region Private Const
        /// <summary>
        /// ID of the Facebook class record, set only by InitUserInfo's Facebook paths and used by
        /// UpdateClassData and RetrievingClassData. The device user's ID comes instead from the
        /// stored record through GetObjectID.
        /// </summary>
        private string _objectID;
        /// <summary>
        /// Non-empty only after InitUserInfo ran with a Facebook ID; UploadData checks it to choose
        /// between the user record and the Facebook class record.
        /// </summary>
        private string _facebookID;
        private string _facebookName;
        /// <summary>
        /// Set when InitUserInfo had to create the device user during this sign-in; the login path
        /// then skips CheckOldUser.
        /// </summary>
        private bool _isCreateUser;
        #endregion

        #region Public Variable
        /// <summary>
        /// In day unit
        /// </summary>
        public int dayUntilTournamentReset = 0;
        #endregion

        #region Private Variable
        /// <summary>
        /// Server time as of the last RetrievingServerTime reply; it stays default(DateTime) until
        /// a reply arrives.
        /// </summary>
        private DateTime serverTime;
        /// <summary>
        /// Time counted by TimeTicking since that reply; GetCurrentServerTime adds it to
        /// serverTime.
        /// </summary>
        private TimeSpan afterRetrievingServerTime;
        /// <summary>
        /// Created by InitModule and used by every request method, so InitModule, or InitUserInfo
        /// which calls it when needed, must run before any request.
        /// </summary>
        private APIModule apiModule;
        /// <summary>
        /// Guards UploadDataWithUI(bool, ...) against overlapping uploads; set on entry and cleared
        /// when that upload succeeds or is skipped.
        /// </summary>
        private bool isSaving = false;
        #endregion

        void Awake()
        {
            // The static reference is replaced rather than checked, so with two controllers the
            // last to wake wins.
            instance = this;
        }

        void Start()
        {
            // Resets the Facebook state. If InitUserInfo already ran with a Facebook ID before
            // Start, this clears _facebookID and later uploads go to the user record instead.
            this._facebookID = string.Empty;
            this._isCreateUser = false;
            // Adds a process-wide certificate check on ServicePointManager that accepts a server
            // certificate only when there are no SSL policy errors. It's added with +=, so each
            // run of Start adds another copy of the same check.
            ServicePointManager.ServerCertificateValidationCallback += delegate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
            {
                return sslPolicyErrors == SslPolicyErrors.None;
            };
        }

        public void InitModule(string _applicationID, string _restAPIKey, string _masterKey)
        {
            // Replaces any existing module, so later requests use the new keys.
            this.apiModule = new APIModule(_applicationID, _restAPIKey, _masterKey);
        }

        public void InitUserInfo(Action<string> userDataLoadedCallback, Action<string> failedCallback)
        {
            // Device-only sign-in: empty Facebook ID and name send the call down the device-user
            // path.
            this.InitUserInfo(string.Empty, string.Empty, userDataLoadedCallback, failedCallback);
        }

        /// <summary>
        /// Works out which account the player uses and hands the decoded progress JSON to
        /// userDataLoadedCallback, or the server's error to failedCallback. Offline mode passes an
        /// empty string straight away. With a Facebook ID it looks up the Facebook class record;
        /// without one it logs in the device-named user, creating or locating it first and then
        /// calling itself again. Every recursion re-reads prefs, so the branch taken depends on
        /// what SaveUserInfo has stored by then.
        /// </summary>
        public void InitUserInfo(string facebookID, string facebookName, Action<string> userDataLoadedCallback, Action<string> failedCallback)
        {
            if (isOfflineMode)
            {
                if (userDataLoadedCallback != null)
                {
                    userDataLoadedCallback(string.Empty);
                }
                return;
            }
            // Lets the first sign-in work without an explicit InitModule call, using the DEFAULT_*
            // keys.
            if (this.apiModule == null)
            {
                this.InitModule(DEFAULT_APPLICATION_ID, DEFAULT_REST_API_KEY, DEFAULT_MASTER_KEY);
            }
            this._facebookID = facebookID;
            this._facebookName = facebookName;
            if (!string.IsNullOrEmpty(facebookID))
            {
                // The reply holds a results array of records with this Facebook ID; an empty array
                // means no Facebook record exists yet.
                this.RetrievingFacebookUser(facebookID, delegate(string retrievingResult)
                {
                    JSONObject resultJSONObject = JSONObject.Parse(retrievingResult);
                    var resultArray = resultJSONObject.GetArray(PARAM_KEY_RESULTS);
                    int count = resultArray.Length;
                    if (count.Equals(0))
                    {
                        // Snapshot of the current local progress, taken before any DeleteAll
                        // below; the keep-progress choice later hands this snapshot to the caller.
                        string gameData = this.GetLocalDataJSON();
                        DataCenterConnectionPopup.Hide();
                        // No stored object ID means there is no device user whose progress could
                        // be kept, so prefs are wiped and a fresh Facebook record is created
                        // without asking.
                        if (string.IsNullOrEmpty(this.GetObjectID()))
                        {
                            // DeleteAll clears every pref, LOCAL_KEY_USERDATA included, so the
                            // localData built next holds only GetLocalDataJSON's defaults.
                            GarnoviaPrefs.DeleteAll();
                            string localData = this.GetLocalDataJSON();
                            // The popup's action reruns the whole InitUserInfo, repeating the
                            // lookup and not just the create call.
                            DataCenterConnectionPopup.Show(DataCenterConnectionPopup.PopUpText.Connecting, false, delegate()
                            {
                                this.InitUserInfo(facebookID, facebookName, userDataLoadedCallback, failedCallback);
                            });
                            this.CreateFacebookUser(facebookID, facebookName, localData, delegate(string s)
                            {
                                if (userDataLoadedCallback != null)
                                {
                                    JSONObject json = JSONObject.Parse(s);
                                    // Keeps the new record's objectId in _objectID so
                                    // UpdateClassData and RetrievingClassData address this record.
                                    this._objectID = json.GetString(PARAM_KEY_OBJECT_ID);
                                    userDataLoadedCallback(localData);
                                }
                            }, delegate(string s)
                            {
                                if (failedCallback != null)
                                {
                                    failedCallback(s);
                                }
                            });
                        }
                        else
                        {                            
                            // A device user exists, so the popup offers two actions: the first
                            // uploads the current local progress into a new Facebook record, the
                            // second wipes prefs and starts the record from defaults.
                            RetrievingGameDataPopup.Show(delegate()
                            {
                                DataCenterConnectionPopup.Show(DataCenterConnectionPopup.PopUpText.Connecting, false, delegate()
                                {
                                    this.InitUserInfo(facebookID, facebookName, userDataLoadedCallback, failedCallback);
                                });
                                this.CreateFacebookUser(facebookID, facebookName, this.GetLocalDataJSON(), delegate(string s)
                                {
                                    if (userDataLoadedCallback != null)
                                    {
                                        // Ends the tutorial when prefs hold no tutorial state.
                                        this.CheckOldUser();
                                        JSONObject json = JSONObject.Parse(s);
                                        this._objectID = json.GetString(PARAM_KEY_OBJECT_ID);
                                        // Returns the snapshot taken before the popup, not the
                                        // JSON rebuilt for the create call.
                                        userDataLoadedCallback(gameData);
                                    }
                                }, delegate(string s)
                                {
                                    if (failedCallback != null)
                                    {
                                        failedCallback(s);
                                    }
                                });
                            },
                            delegate()
                            {
                                // Same wipe-and-create sequence as the case with no device user
                                // above.
                                GarnoviaPrefs.DeleteAll();
                                string localData = this.GetLocalDataJSON();
                                DataCenterConnectionPopup.Show(DataCenterConnectionPopup.PopUpText.Connecting, false, delegate()
                                {
                                    this.InitUserInfo(facebookID, facebookName, userDataLoadedCallback, failedCallback);
                                });
                                this.CreateFacebookUser(facebookID, facebookName, localData, delegate(string s)
                                {
                                    if (userDataLoadedCallback != null)
                                    {
                                        JSONObject json = JSONObject.Parse(s);
                                        this._objectID = json.GetString(PARAM_KEY_OBJECT_ID);
                                        userDataLoadedCallback(localData);
                                    }
                                }, delegate(string s)
                                {
                                    if (failedCallback != null)
                                    {
                                        failedCallback(s);
                                    }
                                });

                            });
                        }
                    }
                    else
                    {
                        // Only the first matching record is used if several share this Facebook
                        // ID.
                        JSONObject json = resultArray[0].Obj;
                        // The data field holds Base64 text; decoding it gives the progress JSON
                        // passed to the callback.
                        string result = Base64Encryptor.Base64Decode(json.GetString(PARAM_KEY_DATA));
                        // Ends the tutorial when this record's createdAt comes before the cutoff.
                        this.CheckOldUser(json.GetValue(PARAM_KEY_CREATED_AT).ToString());
                        // The data field is removed so progress isn't stored inside the user
                        // record. SaveUserInfo then copies this Facebook record's objectId over
                        // the stored one, so GetObjectID returns it from here on.
                        json.Remove(PARAM_KEY_DATA);
                        this.SaveUserInfo(json);
                        // Runs after SaveUserInfo and checks the tutorial pref already in prefs,
                        // not the downloaded progress.
                        this.CheckOldUser();
                        _objectID = json.GetString(PARAM_KEY_OBJECT_ID);
                        if (userDataLoadedCallback != null)
                        {
                            userDataLoadedCallback(result);
                        }
                    }
                }, delegate(string s)
                {
                    if (failedCallback != null)
                    {
                        failedCallback(s);
                    }
                });
            }
            else
            {
                // A stored record means the device user already exists, so it logs straight in.
                if (GarnoviaPrefs.HasKey(LOCAL_KEY_USERDATA))
                {
                    this.LoginUser(delegate(string jsonResult)
                    {
                        if (userDataLoadedCallback != null)
                        {
                            const string CREATE_AT_KEY = "createdAt";
                            const string DATE_PARSE_FORMAT = "yyyy-MM-ddTHH:mm:ss.fffZ";
                            // createdAt comes back from the JSON value with surrounding quotes,
                            // which are stripped before the exact parse; this repeats
                            // ConvertServerTime inline.
                            string date = JSONObject.Parse(jsonResult).GetValue(CREATE_AT_KEY).ToString().Replace("\"", string.Empty);
                            System.DateTime createdDate = DateTime.ParseExact(date, DATE_PARSE_FORMAT, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal);
                            const string LOGIN_DATE_PARSE_FORMAT = "yyyy-MM-ddTHH:mm:ss.fffZ";
                            System.DateTime loginDate = DateTime.ParseExact(STRING_DEFAULT_OLD_USER_1_1, LOGIN_DATE_PARSE_FORMAT, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal);
                            // Compare is positive when the cutoff is later than createdAt: an
                            // account created one day before the cutoff counts as old, and the
                            // connection popup is hidden.
                            if (DateTime.Compare(loginDate, createdDate) > 0)
                            {
                                //old user
                                DataCenterConnectionPopup.Hide();
                            }
                            // Merges the login reply's objectId and sessionToken into the stored
                            // record and gets the decoded progress from the reply's data field.
                            string newJSONResult = SaveUserInfo(JSONObject.Parse(jsonResult));
                            // A device user created during this sign-in skips the tutorial check,
                            // so a brand-new player keeps the tutorial.
                            if (!_isCreateUser)
                            {
                                CheckOldUser();
                            }
                            userDataLoadedCallback(newJSONResult);
                        }
                    }, delegate(string s)
                    {
                        if (failedCallback != null)
                        {
                            failedCallback(s);
                        }
                    });
                }
                else
                {
                    // With no stored record, it first looks for a user whose username is this
                    // device's identifier, so an account made earlier on this device is reused
                    // instead of duplicated.
                    this.QueryUser(PARAM_KEY_USERNAME, SystemInfo.deviceUniqueIdentifier, delegate(string queryResult)
                    {

                        JSONObject resultJSON = JSONObject.Parse(queryResult);
                        if (resultJSON.GetArray(PARAM_KEY_RESULTS).Length.Equals(0))
                        {
                            _isCreateUser = true;
                            // CreateUser stores the new user's record through SaveUserInfo, so the
                            // recursive call finds LOCAL_KEY_USERDATA and takes the login path.
                            this.CreateUser(SystemInfo.deviceUniqueIdentifier, PARAM_DEFAULT_USER_PASSWORD, delegate()
                            {
                                this.InitUserInfo(facebookID, facebookName, userDataLoadedCallback, failedCallback);
                            }, delegate(string s)
                            {
                                if (failedCallback != null)
                                {
                                    failedCallback(s);
                                }
                            });
                        }
                        else
                        {
                            // Existing user found: after the cutoff check its record, minus data,
                            // is stored, and the recursion then takes the login path.
                            JSONObject json = resultJSON.GetArray(PARAM_KEY_RESULTS)[0].Obj;
                            const string CREATE_AT_KEY = "createdAt";
                            const string DATE_PARSE_FORMAT = "yyyy-MM-ddTHH:mm:ss.fffZ";
                            string date = json.GetValue(CREATE_AT_KEY).ToString().Replace("\"", string.Empty);
                            System.DateTime createdDate = DateTime.ParseExact(date, DATE_PARSE_FORMAT, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal);
                            const string LOGIN_DATE_PARSE_FORMAT = "yyyy-MM-ddTHH:mm:ss.fffZ";
                            System.DateTime loginDate = DateTime.ParseExact(STRING_DEFAULT_OLD_USER_1_1, LOGIN_DATE_PARSE_FORMAT, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal);
                            if (DateTime.Compare(loginDate, createdDate) > 0)
                            {
                                //old user
                                DataCenterConnectionPopup.Hide();
                            }
                            json.Remove(PARAM_KEY_DATA);
                            this.SaveUserInfo(json);
                            this.InitUserInfo(facebookID, facebookName, userDataLoadedCallback, failedCallback);
                        }
                    }, delegate(string s)
                    {
                        if (failedCallback != null)
                        {
                            failedCallback(s);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Strips any double quotes left by a JSON value's text form, then parses exactly with
        /// STRING_FORMAT_DATE, reading the text as UTC. Text that doesn't match the format throws a
        /// FormatException.
        /// </summary>
        public static DateTime ConvertServerTime(string date)
        {
            string dateReplaced = date.Replace("\"", string.Empty);
            return System.DateTime.ParseExact(dateReplaced, STRING_FORMAT_DATE, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal);
        }

        /// <summary>
        /// Force-ends the tutorial when the tutorial pref is missing or holds exactly "{}"; any
        /// other stored text, even "{ }" with a space, leaves the tutorial running.
        /// </summary>
        private void CheckOldUser()
        {
            string tutorialString = GarnoviaPrefs.GetString(PREF_TUTORIAL, PARAM_DEFAULT_LOCAL_DICTIONARY_DATA);
            //if empty string, either new user or none tutorial user
            if (tutorialString.Equals(PARAM_DEFAULT_LOCAL_DICTIONARY_DATA))
            {
                Tutorial.TutorialModuleManager.ForceEndTutorial();
            }
        }

        /// <summary>
        /// Force-ends the tutorial for accounts created before the cutoff and leaves later ones
        /// alone; a date not in STRING_FORMAT_DATE form throws from ConvertServerTime.
        /// </summary>
        private void CheckOldUser(string date)
        {
            System.DateTime createdDate = ConvertServerTime(date);
            System.DateTime loginDate = ConvertServerTime(STRING_DEFAULT_OLD_USER_1_1);
            if (DateTime.Compare(loginDate, createdDate) > 0)
            {
                //old user
                Tutorial.TutorialModuleManager.ForceEndTutorial();
            }
        }

        // Interface

        public void UploadDataWithUI(bool firstConnectionSilent, Action endConnectionAction, params Dictionary<string, object>[] dictionaries)
        {
            // Uploads the progress snapshot merged with the given overrides and calls
            // endConnectionAction once it's saved. A call made while another is still in flight
            // returns here without calling its endConnectionAction.
            if (isSaving)
            {
                return;
            }
            isSaving = true;
            // Skipped uploads still call endConnectionAction so callers carry on; uploads are also
            // skipped until the tutorial has ended.
            if (isOfflineMode || Tutorial.TutorialModuleManager.isEndTutorial == false)
            {
                if (endConnectionAction != null)
                {
                    endConnectionAction();
                }
                isSaving = false;
                return;
            }
            // Makes the success steps run once even if retries lead to more than one success
            // reply.
            bool isConnected = false;
            // Declared before it's assigned so the lambda can hand itself to the Failed popup as
            // the retry action.
            Action connectionAction = null;
            connectionAction = delegate()
            {
                try
                {
                    // The snapshot is rebuilt on every attempt, so a retry sends prefs as they
                    // stand at retry time, with the same overrides.
                    this.UploadData(GetLocalDataJSON(dictionaries), delegate(string s)
                    {
                        if (isConnected)
                        {
                            return;
                        }
                        isConnected = true;
                        if (firstConnectionSilent == false)
                        {
                            DataCenterConnectionPopup.Show(DataCenterConnectionPopup.PopUpText.Saving, false);
                        }
                        if (endConnectionAction != null)
                        {
                            endConnectionAction();
                        }
                        isSaving = false;
                        DataCenterConnectionPopup.Hide();
                    }, delegate(string s)
                    {
                        // Failed popup whose retry action is this same attempt.
                        DataCenterConnectionPopup.Show(DataCenterConnectionPopup.PopUpText.Failed, true, connectionAction);
                    });
                }
                catch (Exception e)
                {
                    //TCPConnection error sending
                    Flurry.FlurryController.instance.LogError("CONNECTION FAILED", e.ToString(), "RestAPIController");
                    // Exceptions thrown while building or sending the request get the same retry
                    // popup as a failure reply.
                    DataCenterConnectionPopup.Show(DataCenterConnectionPopup.PopUpText.Failed, true, connectionAction);
                }
            };
            // The request starts before the Connecting popup is shown; that popup's action
            // re-shows it and starts another attempt.
            connectionAction();
            if (!firstConnectionSilent)
            {
                DataCenterConnectionPopup.Show(DataCenterConnectionPopup.PopUpText.Connecting, false, delegate()
                {
                    DataCenterConnectionPopup.Show(DataCenterConnectionPopup.PopUpText.Connecting, false);
                    connectionAction();
                });
            }
        }

        /// <summary>
        /// Uploads the data without UI.
        /// </summary>
        /// <param name="dictionaries">Dictionaries.</param>
        public void UploadDataWithOutUI(params Dictionary<string, object>[] dictionaries)
        {
            // Fire-and-forget upload: no offline or tutorial check, failures are dropped, and
            // isConnected only ignores repeat replies.
            bool isConnected = false;
            this.UploadData(GetLocalDataJSON(dictionaries), delegate(string jsonString)
            {
                // Get from success callback
                if (isConnected)
                {
                    return;
                }
                isConnected = true;
            }, delegate(string s)
            {
            });
        }

        public void UploadDataWithUI(System.Action endConnectionAction, params Dictionary<string, object>[] dictionaries)
        {
            // Non-silent form of the overload above.
            UploadDataWithUI(false, endConnectionAction, dictionaries);
        }

        /// <summary>
        /// Uploads like UploadDataWithUI but passes the server's reply JSON to endConnectionAction
        /// and leaves the Connecting popup up after success, for CloseUploadDataWithSilenceUI to
        /// hide. Skipped uploads pass an empty string.
        /// </summary>
        public void OpenUploadDataWithSilenceUI(System.Action<string> endConnectionAction, params Dictionary<string, object>[] dictionaries)
        {
            if (isOfflineMode == true || Tutorial.TutorialModuleManager.isEndTutorial == false)
            {
                if (endConnectionAction != null)
                {
                    endConnectionAction(string.Empty);
                }
                return;
            }

            bool isConnected = false;
            Action connectionAction = delegate()
            {
                this.UploadData(GetLocalDataJSON(dictionaries), delegate(string jsonString)
                {
                    if (isConnected)
                    {
                        return;
                    }
                    isConnected = true;
                    if (endConnectionAction != null)
                    {
                        endConnectionAction(jsonString);
                    }
                }, delegate(string s)
                {
                    // This Failed popup has no retry action, unlike the one in
                    // UploadDataWithUI(bool, ...).
                    DataCenterConnectionPopup.Show(DataCenterConnectionPopup.PopUpText.Failed, true);
                });
            };
            connectionAction();
            // The Connecting popup's action re-shows it and repeats the upload.
            DataCenterConnectionPopup.Show(DataCenterConnectionPopup.PopUpText.Connecting, false, delegate()
            {
                DataCenterConnectionPopup.Show(DataCenterConnectionPopup.PopUpText.Connecting, false);
                connectionAction();
            });
        }

        /// <summary>
        /// Same flow as OpenUploadDataWithSilenceUI without passing the reply on; the Connecting
        /// popup stays up after success and its action reruns the upload directly.
        /// </summary>
        public void ContinueUploadDataWithSilenceUI(Action endConnectionAction, params Dictionary<string, object>[] dictionaries)
        {
            if (isOfflineMode == true || Tutorial.TutorialModuleManager.isEndTutorial == false)
            {
                if (endConnectionAction != null)
                {
                    endConnectionAction();
                }
                return;
            }

            bool isConnected = false;
            Action connectionAction = delegate()
            {
                this.UploadData(GetLocalDataJSON(dictionaries), delegate(string s)
                {
                    if (isConnected)
                    {
                        return;
                    }
                    isConnected = true;
                    if (endConnectionAction != null)
                    {
                        endConnectionAction();
                    }
                }, delegate(string s)
                {
                    DataCenterConnectionPopup.Show(DataCenterConnectionPopup.PopUpText.Failed, true);
                });
            };
            connectionAction();
            DataCenterConnectionPopup.Show(DataCenterConnectionPopup.PopUpText.Connecting, false, connectionAction);
        }

        /// <summary>
        /// Close the upload data with silence User Interface.
        /// </summary>
        public void CloseUploadDataWithSilenceUI()
        {
            // Pairs with the Open and Continue silent-upload methods, whose success paths don't
            // hide the popup.
            DataCenterConnectionPopup.Hide();
        }

        /// <summary>
        /// Uploads the data.
        /// </summary>
        /// <param name="data">Data.</param>
        /// <param name="endConnectionAction">End connection action.</param>
        public void UploadDataWithUI(string data, Action endConnectionAction)
        {
            // Uploads a caller-supplied string (UploadData encodes it) instead of the snapshot,
            // with neither the isSaving nor the once-only guard of the snapshot overload.
            if (isOfflineMode || Tutorial.TutorialModuleManager.isEndTutorial == false)
            {
                if (endConnectionAction != null)
                {
                    endConnectionAction();
                }
                return;
            }

            Action connectionAction = delegate()
            {
                try
                {
                    this.UploadData(data, delegate(string s)
                    {
                        DataCenterConnectionPopup.Show(DataCenterConnectionPopup.PopUpText.Saving, false);
                        if (endConnectionAction != null)
                        {
                            endConnectionAction();
                        }
                        DataCenterConnectionPopup.Hide();
                    }, delegate(string s)
                    {
                        DataCenterConnectionPopup.Show(DataCenterConnectionPopup.PopUpText.Failed, true);
                    });
                }
                catch (Exception e)
                {
                    //TCPConnection error sending
                    Flurry.FlurryController.instance.LogError("CONNECTION FAILED", e.ToString(), "RestAPIController");
                    DataCenterConnectionPopup.Show(DataCenterConnectionPopup.PopUpText.Failed, true);
                }
            };
            connectionAction();
            // The Connecting popup's action reruns the upload directly.
            DataCenterConnectionPopup.Show(DataCenterConnectionPopup.PopUpText.Connecting, false, connectionAction);
        }
        // Private Section
        #region User Section

        private void CreateUser(string username, string password, Action successfulCallback, Action<string> failedCallback)
        {
            // POST /users with the device username, the default password and the current progress
            // Base64-encoded into data. The reply is stored through SaveUserInfo only when
            // successfulCallback is given.
            this.apiModule.SendMessageToAPI(BestHTTP.HTTPMethods.Post, URL_USER,
                new Dictionary<string, object>
                {
                   {PARAM_KEY_USERNAME, username},
                   {PARAM_KEY_PASSWORD, password},
                   {PARAM_KEY_DATA, Base64Encryptor.Base64Encode(GetLocalDataJSON())}
                },
                delegate(string jsonResult)
                {
                    if (successfulCallback != null)
                    {
                        SaveUserInfo(JSONObject.Parse(jsonResult));
                        successfulCallback();
                    }
                },
                delegate(string errorMessage)
                {
                    if (failedCallback != null)
                    {
                        failedCallback(errorMessage);
                    }
                });
        }

        private void LoginUser(Action<string> successfulCallback, Action<string> failedCallback)
        {
            string deviceUUID = SystemInfo.deviceUniqueIdentifier;
            // Builds a GET such as /login/?username=abc&password=... from the device identifier
            // and the shared default password, with the values inserted as they are.
            string loginMessage = URL_LOGIN + string.Format(STRING_FORMAT_LOGIN_VALUE, deviceUUID, PARAM_DEFAULT_USER_PASSWORD);
            this.apiModule.SendMessageToAPI(BestHTTP.HTTPMethods.Get, loginMessage, null, delegate(string s)
            {
                if (successfulCallback != null)
                {
                    successfulCallback(s);
                }
            }, delegate(string errorMessage)
            {
                if (failedCallback != null)
                {
                    failedCallback(errorMessage);
                }
            });
        }

        private void UpdateUser(string key, string data, Action<string> successfulCallback, Action<string> failedCallback)
        {
            // Needs a stored object ID; without one it fails at once with TOOLTIP_NO_USER_DATA and
            // sends nothing.
            string objectID = this.GetObjectID();
            if (string.IsNullOrEmpty(objectID))
            {
                failedCallback(TOOLTIP_NO_USER_DATA);
                return;
            }
            try
            {                
                // PUT /users/{objectId} with a one-field body and the stored session token in a
                // request header.
                this.apiModule.SendMessageToAPI(BestHTTP.HTTPMethods.Put, URL_USER + string.Format("/{0}", this.GetObjectID()),
                    new Dictionary<string, object>
                    {
                   {key, data}
                    },
                    new Dictionary<string, string>
                    {
                        {"X-Parse-Session-Token", this.GetSessionKey()}
                    },
                    delegate(string s)
                    {
                        if (successfulCallback != null)
                        {
                            successfulCallback(s);
                        }
                    }, failedCallback);
            }
            catch(Exception e)
            {
                // Exceptions thrown while sending are logged and reported to failedCallback as
                // text.
                Flurry.FlurryController.instance.LogError("CONNECTION FAILED", e.ToString(), 
                    "RestAPIController");
                if (failedCallback != null)
                {
                    failedCallback(e.ToString());
                }
            }
        }

        private void DeleteUser(Action<string> successfulCallback, Action<string> failedCallback)
        {
            // DELETE /users/{objectId} with the session-token header; there is no object ID check,
            // so an empty ID gives the path /users/.
            this.apiModule.SendMessageToAPI(BestHTTP.HTTPMethods.Delete, URL_USER + string.Format("/{0}", this.GetObjectID()),
                null,
                new Dictionary<string, string>
                {
                    {"X-Parse-Session-Token", this.GetSessionKey()}
                },
                delegate(string s)
                {
                    if (successfulCallback != null)
                    {
                        successfulCallback(s);
                    }
                }, delegate(string s)
                {
                    if (failedCallback != null)
                    {
                        failedCallback(s);
                    }
                }
            );
        }

        private void RetrievingUser(Action<string> successfulCallback, Action<string> failedCallback)
        {
            string deviceUUID = SystemInfo.deviceUniqueIdentifier;
            // Checks the device identifier, though the request itself is addressed by the stored
            // object ID.
            if (string.IsNullOrEmpty(deviceUUID))
            {
                failedCallback(TOOLTIP_NO_USER_DATA);
                return;
            }

            this.apiModule.SendMessageToAPI(BestHTTP.HTTPMethods.Get, URL_USER + string.Format("/{0}", this.GetObjectID()), null,
                new Dictionary<string, string>
                {
                    {"X-Parse-Session-Token", this.GetSessionKey()}
                },
                delegate(string jsonResult)
                {
                    if (successfulCallback != null)
                    {
                        // The reply goes through SaveUserInfo, so the stored token and ID are
                        // refreshed and callers get the decoded progress JSON instead of the raw
                        // user record.
                        successfulCallback(SaveUserInfo(JSONObject.Parse(jsonResult)));
                    }
                }, delegate(string errorMessage)
                {
                    if (failedCallback != null)
                    {
                        failedCallback(errorMessage);
                    }
                }
            );
        }

        /// <summary>
        /// Querying the User with the given Key and Value.
        /// </summary>
        private void QueryUser(string key, string value, Action<string> successfulCallback, Action<string> failedCallback)
        {
            /*Query for specific values
             * where = {“score”: {“$gt” : 1000} }
             * $lt – less than
             * $lte - less than or equal to
             * $gt- greater than
             * $gte - greater than or equal to
             * $ne - not equal
             * order – returns the ordered results. Ascending order. Descending order must be ordered like this “-score”
             * limit - limits the number of results – defaulted to 100
             * skip – skips the first number results return – defaulted to 0   
             * %3E%3D Encoding symbol check link down below for reference
             * http://www.w3schools.com/tags/ref_urlencode.asp
            */
            string encodeMessage = URL_USER + string.Format(PARAM_URL_QUERY_MESSAGE, key, value);

            // Passes on the raw reply with its results array; callers check its length to tell
            // whether a match exists.
            this.apiModule.SendMessageToAPI(BestHTTP.HTTPMethods.Get, encodeMessage, null, delegate(string jsonResult)
            {
                if (successfulCallback != null)
                {
                    successfulCallback(jsonResult);
                }
            }, delegate(string errorMessage)
            {
                if (failedCallback != null)
                {
                    failedCallback(errorMessage);
                }
            });
        }

        /// <summary>
        /// Public wrapper over RetrievingUser; its callback gets the decoded progress JSON.
        /// </summary>
        public void RetrievingPlayerData(Action<string> successfulCallback, Action<string> failedCallback)
        {
            this.RetrievingUser(delegate(string jsonResult)
            {
                if (successfulCallback != null)
                {
                    successfulCallback(jsonResult);
                }
            }, delegate(string errorMessage)
            {
                if (failedCallback != null)
                {
                    failedCallback(errorMessage);
                }
            });
        }

        /// <summary>
        /// jsonData is stored as given in the user's data field; UploadData passes it already
        /// Base64-encoded.
        /// </summary>
        public void UpdateData(string jsonData, Action<string> successfulCallback, Action<string> failedCallback)
        {
            this.UpdateUser(PARAM_KEY_DATA, jsonData, successfulCallback, failedCallback);
        }

        /// <summary>
        /// Sets the facebookID field on the device user record through UpdateUser.
        /// </summary>
        public void UpdateFacebookID(string facebookID, Action<string> successfulCallback, Action<string> failedCallback)
        {
            this.UpdateUser(PARAM_KEY_FACEBOOK_ID, facebookID, successfulCallback, failedCallback);
        }

        /// <summary>
        /// Attaches Facebook auth to the device user with a PUT of authData, facebook, then id,
        /// access_token and expiration_date; the reply isn't passed to successfulCallback.
        /// </summary>
        public void LinkFacebookAccount(string facebookID, string token, string expirationDate, Action successfulCallback, Action<string> failedCallback)
        {
            Dictionary<string, object> facebookData = new Dictionary<string, object>
            {
                {PARAM_KEY_AUTH_FACEBOOK_ID, facebookID }, {PARAM_KEY_AUTH_FACEBOOK_ACCESS_TOKEN, token}
                ,{PARAM_KEY_AUTH_FACEBOOK_EXPIRATION_DATE, expirationDate}
            };
            Dictionary<string, object> authData = new Dictionary<string, object>
            {
                {PARAM_KEY_AUTH_FACEBOOK, facebookData }
            };
            Dictionary<string, object> updateData = new Dictionary<string, object>
            {
                {PARAM_KEY_AUTH_DATA, authData }
            };
            this.apiModule.SendMessageToAPI(BestHTTP.HTTPMethods.Put, URL_USER + string.Format("/{0}", this.GetObjectID()), updateData,
                new Dictionary<string, string>
                {
                    {"X-Parse-Session-Token", this.GetSessionKey()}
                },
                delegate(string s)
                {
                    if (successfulCallback != null)
                    {
                        successfulCallback();
                    }
                }, failedCallback);
        }
        #endregion

        #region Class Section
        /// <summary>
        /// POST to URL_CLASSES plus className, so className must start with a slash, as
        /// URL_FACEBOOK does.
        /// </summary>
        private void CreatingClass(string className, Dictionary<string, object> classData, Action<string> successfulCallback, Action<string> failedCallback)
        {
            this.apiModule.SendMessageToAPI(BestHTTP.HTTPMethods.Post, URL_CLASSES + className, classData,
            delegate(string jsonResult)
            {
                if (successfulCallback != null)
                {
                    successfulCallback(jsonResult);
                }
            },
            delegate(string errorMessage)
            {
                if (failedCallback != null)
                {
                    failedCallback(errorMessage);
                }
            });
        }

        /// <summary>
        /// GET of one class record. The reply passes through SaveUserInfo, which copies the
        /// record's objectId into the stored user record, and callers get its decoded data.
        /// </summary>
        private void RetrievingClass(string className, string objectID, Action<string> successfulCallback, Action<string> failedCallback)
        {
            this.apiModule.SendMessageToAPI(BestHTTP.HTTPMethods.Get, URL_CLASSES + className + string.Format("/{0}", objectID), null, delegate(string jsonResult)
            {
                if (successfulCallback != null)
                {
                    successfulCallback(SaveUserInfo(JSONObject.Parse(jsonResult)));
                }
            }, delegate(string errorMessage)
            {
                if (failedCallback != null)
                {
                    failedCallback(errorMessage);
                }
            });
        }

        /// <summary>
        /// PUT of updateData to one class record; unlike the user requests it sends no
        /// session-token header.
        /// </summary>
        private void UpdateClass(string className, string objectID, Dictionary<string, object> updateData, Action<string> successfulCallback, Action<string> failedCallback)
        {
            this.apiModule.SendMessageToAPI(BestHTTP.HTTPMethods.Put, URL_CLASSES + className + string.Format("/{0}", objectID), updateData, delegate(string s)
            {
                if (successfulCallback != null)
                {
                    successfulCallback(s);
                }
            }, delegate(string s)
            {
                if (failedCallback != null)
                {
                    failedCallback(s);
                }
            });
        }

        /// <summary>
        /// queryMessage is appended directly, so it must start with ? or a slash.
        /// </summary>
        private void QueryClass(string className, string queryMessage, Action<string> successfulCallback, Action<string> failedCallback)
        {
            this.apiModule.SendMessageToAPI(BestHTTP.HTTPMethods.Get, URL_CLASSES + className + queryMessage, null, delegate(string jsonResult)
            {
                if (successfulCallback != null)
                {
                    successfulCallback(jsonResult);
                }
            }, delegate(string errorMessage)
            {
                if (failedCallback != null)
                {
                    failedCallback(errorMessage);
                }
            });
        }
        #endregion

        #region Facebook User
        /// <summary>
        /// Creates the Facebook class record. data is Base64-encoded here, so callers pass plain
        /// progress JSON, and the reply carries the new objectId.
        /// </summary>
        public void CreateFacebookUser(string facebookID, string facebookName, string data, Action<string> successfulCallback, Action<string> failedCallback)
        {
            string className = URL_FACEBOOK;
            Dictionary<string, object> defaultDictionary = new Dictionary<string, object>
            {
                {PARAM_KEY_FACEBOOK_ID,  facebookID},
                {PARAM_KEY_FACEBOOK_NAME, facebookName},
                {PARAM_KEY_DATA, Base64Encryptor.Base64Encode(data) }
            };
            this.CreatingClass(className, 
                defaultDictionary, 
                delegate(string s)
                {
                    if (successfulCallback != null)
                    {
                        successfulCallback(s);
                    }
                }, delegate(string s)
                {

                    if (failedCallback != null)
                    {
                        failedCallback(s);
                    }
                });
        }

        /// <summary>
        /// GET /classes/Facebook with a where filter on facebookID; the reply's results array is
        /// empty when no record exists.
        /// </summary>
        public void RetrievingFacebookUser(string facebookID, Action<string> successfulCallback, Action<string> failedCallback)
        {
            this.QueryClass(URL_FACEBOOK, string.Format(PARAM_URL_QUERY_FACEBOOK_MESSAGE, facebookID), delegate(string s)
            {
                if (successfulCallback != null)
                {
                    successfulCallback(s);
                }
            }, delegate(string s)
            {

                if (failedCallback != null)
                {
                    failedCallback(s);
                }
            }
            );
        }

        /// <summary>
        /// Writes the data field of the Facebook record named by _objectID; data must already be
        /// encoded, as UploadData does.
        /// </summary>
        public void UpdateClassData(string data, Action<string> successfulCallback, Action<string> failedCallback)
        {
            string className = URL_FACEBOOK;
            string objectID = this._objectID;
            Dictionary<string, object> defaultDictionary = new Dictionary<string, object>
            {
                {PARAM_KEY_DATA, data}
            };
            this.UpdateClass(className, objectID, defaultDictionary
                , delegate(string s)
                {
                    if (successfulCallback != null)
                    {
                        successfulCallback(s);
                    }
                }, delegate(string s)
                {

                    if (failedCallback != null)
                    {
                        failedCallback(s);
                    }
                });
        }

        /// <summary>
        /// Reads the Facebook record named by _objectID; the callback gets its decoded data through
        /// RetrievingClass.
        /// </summary>
        public void RetrievingClassData(Action<string> successfulCallback, Action<string> failedCallback)
        {
            this.RetrievingClass(URL_FACEBOOK, this._objectID, delegate(string s) 
                {
                    if (successfulCallback != null)
                    {
                        successfulCallback(s);
                    }
                }, delegate(string s)
                {
                    if (failedCallback != null)
                    {
                        failedCallback(s);
                    }
                    
                }
            );
        }
        #endregion

        #region Cloud Function
        /// <summary>
        /// POST /functions/{functionName} with jsonData as the body, which may be null.
        /// </summary>
        private void CloudFunction(string functionName, Dictionary<string, object> jsonData, Action<string> successfulCallback, Action<string> failedCallback)
        {
            this.apiModule.SendMessageToAPI(BestHTTP.HTTPMethods.Post, URL_FUNCTIONS + "/" + functionName, jsonData, delegate(string jsonResult)
            {
                if (successfulCallback != null)
                {
                    successfulCallback(jsonResult);
                }
            }, delegate(string errorMessage)
            {
                if (failedCallback != null)
                {
                    failedCallback(errorMessage);
                }
            });
        }

        public void RetrievingServerTime(Action<string> successfulCallback, Action<string> failedCallback)
        {
            // Calls the GetServerTime function. The reply must contain result.date and
            // result.dateUntilWeekly; a missing field throws inside this callback and
            // successfulCallback isn't reached.
            this.CloudFunction("GetServerTime", null, delegate(string jsonString)
            {
            
                // result.date comes back as quoted text, which ConvertServerTime strips and
                // parses.
                var serverTimeValue = JSONObject.Parse(jsonString).GetValue("result").Obj.GetValue("date").ToString();
                this.serverTime = ConvertServerTime(serverTimeValue);

                //GetDayUntilWeeklyFunc
                this.dayUntilTournamentReset = int.Parse(JSONObject.Parse(jsonString).GetValue("result").Obj.GetValue("dateUntilWeekly").ToString());

                // Restarting the coroutine by name resets the elapsed counter to zero, so
                // GetCurrentServerTime counts from this reply; stopping it first keeps a single
                // counter running.
                this.StopCoroutine("TimeTicking");
                this.StartCoroutine("TimeTicking");
                successfulCallback(jsonString);
            }, failedCallback);
        }

        /// <summary>
        /// Runs a cloud function behind the Connecting popup and hides it after successfulCallback;
        /// offline, or before the tutorial ends, it calls back with an empty string and sends
        /// nothing.
        /// </summary>
        public void CallingCloudFunctionWithUI(bool isFirstSilentConnection, string functionName, Action<string> successfulCallback, Dictionary<string, object> jsonData)
        {
            if (isOfflineMode || Tutorial.TutorialModuleManager.isEndTutorial == false)
            {
                if (successfulCallback != null)
                {
                    successfulCallback(string.Empty);
                }
                return;
            }

            Action connectionAction = delegate()
            {
                this.CloudFunction(functionName, jsonData,
                    delegate(string jsonResult)
                    {
                        successfulCallback(jsonResult);
                        DataCenterConnectionPopup.Hide();
                    },
                    delegate(string s)
                    {
                        DataCenterConnectionPopup.Show(DataCenterConnectionPopup.PopUpText.Failed, true);
                    });
            };
            // The call starts before the popup appears; the Failed popup offers no retry, but the
            // Connecting popup's action re-shows itself and reruns the call.
            connectionAction();
            DataCenterConnectionPopup.Show(DataCenterConnectionPopup.PopUpText.Connecting, false, delegate()
            {
                DataCenterConnectionPopup.Show(DataCenterConnectionPopup.PopUpText.Connecting, false);
                connectionAction();
            });
        }

        /// <summary>
        /// Same skip rule without any popup; errors go only to failedCallback.
        /// </summary>
        public void CallingCloudFunctionWithoutUI(string functionName, Action<string> successfulCallback, Action<string> failedCallback, Dictionary<string, object> jsonData)
        {
            if (isOfflineMode || Tutorial.TutorialModuleManager.isEndTutorial == false)
            {
                if (successfulCallback != null)
                {
                    successfulCallback(string.Empty);
                }
                return;
            }

            this.CloudFunction(functionName, jsonData,
                delegate(string jsonResult)
                {
                    if (successfulCallback != null)
                    {
                        successfulCallback(jsonResult);
                    }
                }, delegate(string errorString)
                {
                    if (failedCallback != null)
                    {
                        failedCallback(errorString);
                    }
                });
        }

        public DateTime GetServerTime()
        {
            // Offline uses the device's local clock; online it's the last server reply,
            // default(DateTime) before any.
            return isOfflineMode ? DateTime.Now : this.serverTime;
        }

        public DateTime GetCurrentServerTime()
        {
            // A reply of 12:00:00 followed by 90 ticks gives 12:01:30. The count moves in whole
            // seconds and WaitForSeconds follows Unity's scaled time.
            return this.GetServerTime() + this.afterRetrievingServerTime;
        }
        #endregion

        #region RestAPI
        public void GetLeaderboardData(System.Action<string> successfulCallback, System.Action<string> failedCallback)
        {
        }
        #endregion

        #region Local Data
        /// <summary>
        /// Saves the user information with storage.
        /// </summary>
        /// <param name="jsonObject">Json object.</param>
        private string SaveUserInfo(JSONObject jsonObject)
        {
            // Starts from the stored record, or from the incoming record when none is stored, so
            // the first call stores the incoming record itself.
            string userDataInfo = GarnoviaPrefs.GetString(LOCAL_KEY_USERDATA, jsonObject.ToString());
            JSONObject savedJSONObject = JSONObject.Parse(userDataInfo);
            // Progress comes from the stored record's data when present, otherwise from the
            // incoming one; this method strips data before storing, so a record it wrote has none
            // and the incoming data is used.
            string data = string.IsNullOrEmpty(savedJSONObject.GetString(PARAM_KEY_DATA)) ?
                jsonObject.GetString(PARAM_KEY_DATA) : savedJSONObject.GetString(PARAM_KEY_DATA);
            // Only objectId and sessionToken are copied across; other incoming fields reach the
            // stored record only when it was seeded from them above.
            this.ApplyDataToJSONObject(ref jsonObject, ref savedJSONObject, PARAM_KEY_OBJECT_ID, PARAM_KEY_SESSION_TOKEN);
            if (savedJSONObject.ContainsKey(PARAM_KEY_DATA))
            {
                savedJSONObject.Remove(PARAM_KEY_DATA);
            }
            GarnoviaPrefs.SetString(LOCAL_KEY_USERDATA, savedJSONObject.ToString());
            // Returns the decoded progress JSON that callers hand on to their own callbacks.
            return Base64Encryptor.Base64Decode(data);
        }

        /// <summary>
        /// Copies each named key present in from into to, overwriting or adding; keys missing from
        /// from leave to unchanged. The ref parameters are never reassigned.
        /// </summary>
        private void ApplyDataToJSONObject(ref JSONObject from, ref JSONObject to, params string[] keys)
        {
            for (int i = 0; i < keys.Length; i++)
            {
                if (from.ContainsKey(keys[i]))
                {
                    if (to.ContainsKey(keys[i]))
                    {
                        to[keys[i]] = from[keys[i]];
                    }
                    else
                    {
                        to.Add(keys[i], from[keys[i]]);
                    }
                }
            }
        }

        /// <summary>
        /// Reads key from the stored user record. When prefs has a top-level entry of that same
        /// name, the record isn't consulted and the result is empty.
        /// </summary>
        private string GetLocalData(string key)
        {
            string result = string.Empty;
            if (!GarnoviaPrefs.HasKey(key))
            {
                string data = GarnoviaPrefs.GetString(LOCAL_KEY_USERDATA, PARAM_DEFAULT_LOCAL_DICTIONARY_DATA);
                JSONObject jsonData = JSONObject.Parse(data);
                result = jsonData.GetString(key);
            }
            return result;
        }


        public string GetFacebookID()
        {
            return this._facebookID;
        }

        public string GetFacebookName()
        {
            return this._facebookName;
        }

        public string GetObjectID()
        {
            // ID from the stored record; after a Facebook sign-in SaveUserInfo may have put the
            // Facebook record's ID there.
            return this.GetLocalData(PARAM_KEY_OBJECT_ID);
        }

        public string GetSessionKey()
        {
            return this.GetLocalData(PARAM_KEY_SESSION_TOKEN);
        }

        /// <summary>
        /// Gets the username.
        /// </summary>
        /// <returns>The username.</returns>
        public string GetUsername()
        {
            // Facebook ID after a Facebook sign-in, otherwise the stored object ID.
            return !string.IsNullOrEmpty(this.GetFacebookID()) ? this.GetFacebookID() : this.GetObjectID();
        }

        /// <summary>
        /// Uploads the data.
        /// </summary>
        /// <param name="data">Data.</param>
        /// <param name="successCallback">Success callback.</param>
        /// <param name="failedCallback">Failed callback.</param>
        public void UploadData(string data, Action<string> successCallback, Action<string> failedCallback)
        {
            // _facebookID picks the target: the device user's data field or the Facebook record's.
            // The progress JSON is Base64-encoded either way.
            if (string.IsNullOrEmpty(this._facebookID))
            {
                this.UpdateData(Base64Encryptor.Base64Encode(data), successCallback, failedCallback);
            }
            else
            {
                this.UpdateClassData(Base64Encryptor.Base64Encode(data), successCallback, failedCallback);
            }
        }

        public string GetTutorialString(string jsonData)
        {
            // Falls back to "{}" when the tutorial object can't be read; the exception is logged
            // rather than thrown.
            string tutorialString = PARAM_DEFAULT_LOCAL_DICTIONARY_DATA;
            JSONObject localData = JSONObject.Parse(jsonData);
            try
            {
                tutorialString = localData.GetObject(PREF_TUTORIAL).ToString();
            }
            catch(Exception e)
            {
                CrittercismAndroid.LogHandledException(e);
            }
            return tutorialString;
        }

        /// <summary>
        /// Writes a downloaded progress JSON back into prefs key by key, then reinitialises the
        /// purse, quest, heart and player singletons. Empty input does nothing. A missing required
        /// field throws, and the exception is logged with the input; fields written before it stay
        /// written and the reinitialisation is skipped.
        /// </summary>
        public static void SaveUserData(string jsonData)
        {
            if(string.IsNullOrEmpty(jsonData))
            {
                return;
            }
            JSONObject localData = JSONObject.Parse(jsonData);
            try
            {
                GarnoviaPrefs.SetInt(CDC_STORAGE_AMOUNT, int.Parse(localData.GetNumber(CDC_STORAGE_AMOUNT).ToString()));
                GarnoviaPrefs.SetInt(CURRENT_LEVEL, int.Parse(localData.GetNumber(CURRENT_LEVEL).ToString()));
                GarnoviaPrefs.SetInt(PLAYER_XP_DATA_XP, int.Parse(localData.GetNumber(PLAYER_XP_DATA_XP).ToString()));
                GarnoviaPrefs.SetString(PREF_HERO_DATA, localData.GetObject(PREF_HERO_DATA).ToString());
                GarnoviaPrefs.SetString(PREF_PLAYER_SPECIAL_WARRIOR_UNLOCK, localData.GetObject(PREF_PLAYER_SPECIAL_WARRIOR_UNLOCK).ToString());
                GarnoviaPrefs.SetString(PREF_PLAYER_HIGHSCORE, localData.GetObject(PREF_PLAYER_HIGHSCORE).ToString());
                GarnoviaPrefs.SetString(PREF_PLAYER_MAXIMUM_COMBO, localData.GetObject(PREF_PLAYER_MAXIMUM_COMBO).ToString());
                GarnoviaPrefs.SetString(PREF_PLAYER_STATUS_DATA, localData.GetArray(PREF_PLAYER_STATUS_DATA).ToString());
                GarnoviaPrefs.SetString(PREF_PLAYER_WORLD_UNLOCK, localData.GetObject(PREF_PLAYER_WORLD_UNLOCK).ToString());
                GarnoviaPrefs.SetString(PREF_WARRIOR_DATA, localData.GetArray(PREF_WARRIOR_DATA).ToString());
                GarnoviaPrefs.SetInt(PREF_WARRIOR_SLOTS, int.Parse(localData.GetNumber(PREF_WARRIOR_SLOTS).ToString()));
                GarnoviaPrefs.SetString(PREF_VIRTUAL_PURSE, localData.GetObject(PREF_VIRTUAL_PURSE).ToString());
                GarnoviaPrefs.SetString(PREF_TUTORIAL, localData.GetObject(PREF_TUTORIAL).ToString());
                // Optional fields fall back to 0 through JSONValue when absent, so a snapshot
                // without them still loads.
                GarnoviaPrefs.SetInt(PREF_LASTEST_FREE_SUMMONED, (int.Parse((localData.GetValue(PREF_LASTEST_FREE_SUMMONED) ?? (JSONValue)0d).ToString())));
                // The daily bonus day is written only when present, otherwise the local value
                // stays.
                if(localData.GetValue(PARAM_DAILY_BONUS_DAY) != null)
                {
                    GarnoviaPrefs.SetInt(PARAM_DAILY_BONUS_DAY, int.Parse(localData.GetValue(PARAM_DAILY_BONUS_DAY).ToString()));
                }

                int nextFreeSummon = int.Parse((localData.GetValue(PREF_NEXT_FREE_SUMMONED) ?? (JSONValue)0d).ToString());
                GarnoviaPrefs.SetInt(PREF_NEXT_FREE_SUMMONED, nextFreeSummon);
                int nextDaily = int.Parse((localData.GetValue(PREF_NEXT_FREE_DAILY) ?? (JSONValue)0d).ToString());
                GarnoviaPrefs.SetInt(PREF_NEXT_FREE_DAILY, nextDaily);
                int nextMasterTeam = int.Parse((localData.GetValue(PREF_NEXT_MASTER_TEAM) ?? (JSONValue)0d).ToString());
                GarnoviaPrefs.SetInt(PREF_NEXT_MASTER_TEAM, nextMasterTeam);

                // Optional objects are copied only when the snapshot has them.
                if (localData.GetObject("FLURRY_SHOWN_PREFIX") != null)
                {
                    GarnoviaPrefs.SetString("FLURRY_SHOWN_PREFIX", localData.GetObject("FLURRY_SHOWN_PREFIX").ToString());
                }
                if (localData.GetObject("PREF_QUEST") != null)
                {
                    GarnoviaPrefs.SetString("PREF_QUEST", localData.GetObject("PREF_QUEST").ToString());
                }
                // The restored next free summon time goes straight to PlayerData as well as into
                // prefs.
                BonSinglatonTemplate<PlayerData>.instance.SetNextFreeSummonTime(nextFreeSummon);
                // The heart timestamp is required, so a snapshot without it stops here, before the
                // reinitialisation.
                GarnoviaPrefs.SetInt(PREF_HEART_TIMESTAMP_CONST, int.Parse(localData.GetNumber(PREF_HEART_TIMESTAMP_CONST).ToString()));
                BonSinglatonTemplate<VirtualPurse>.instance.ReInitialize();
                QuestManager.instance.Init();
                HeartController.instance.Init();
            }
            catch(Exception e)
            {
                CrittercismAndroid.LogHandledException(e);
                Debug.LogError(e);
                Debug.LogError(jsonData);
            }
        }

        /// <summary>
        /// Builds the progress snapshot as a dictionary from prefs, with JSON-valued prefs
        /// deserialised into objects or lists; unlike GetLocalDataJSON it has no daily bonus day
        /// entry.
        /// </summary>
        public Dictionary<string, object> GetLocalData(params Dictionary<string, object>[] dictionaries)
        {
            Dictionary<string, object> localData = new Dictionary<string, object> 
            {
                {CDC_STORAGE_AMOUNT, GarnoviaPrefs.GetInt(CDC_STORAGE_AMOUNT, 0)},
                {CURRENT_LEVEL, GarnoviaPrefs.GetInt(CURRENT_LEVEL, 0)},
                {PLAYER_XP_DATA_XP, GarnoviaPrefs.GetInt(PLAYER_XP_DATA_XP, 0)},
                {PREF_HERO_DATA, Json.Deserialize(GarnoviaPrefs.GetString(PREF_HERO_DATA, PARAM_DEFAULT_LOCAL_DICTIONARY_DATA))},
                {PREF_PLAYER_SPECIAL_WARRIOR_UNLOCK, Json.Deserialize(GarnoviaPrefs.GetString(PREF_PLAYER_SPECIAL_WARRIOR_UNLOCK, PARAM_DEFAULT_LOCAL_DICTIONARY_DATA))},
                {PREF_PLAYER_HIGHSCORE, Json.Deserialize(GarnoviaPrefs.GetString(PREF_PLAYER_HIGHSCORE, PARAM_DEFAULT_LOCAL_DICTIONARY_DATA))},
                {PREF_PLAYER_MAXIMUM_COMBO, Json.Deserialize(GarnoviaPrefs.GetString(PREF_PLAYER_MAXIMUM_COMBO, PARAM_DEFAULT_LOCAL_DICTIONARY_DATA))},
                {PREF_PLAYER_STATUS_DATA, Json.Deserialize(GarnoviaPrefs.GetString(PREF_PLAYER_STATUS_DATA, PARAM_DEFAULT_LOCAL_ARRAY_DATA))},
                {PREF_PLAYER_WORLD_UNLOCK, Json.Deserialize(GarnoviaPrefs.GetString(PREF_PLAYER_WORLD_UNLOCK, PARAM_DEFAULT_LOCAL_DICTIONARY_DATA))},
                {PREF_WARRIOR_DATA, Json.Deserialize(GarnoviaPrefs.GetString(PREF_WARRIOR_DATA, PARAM_DEFAULT_LOCAL_ARRAY_DATA))},
                {PREF_WARRIOR_SLOTS, GarnoviaPrefs.GetInt(PREF_WARRIOR_SLOTS, 8)},
                {PREF_VIRTUAL_PURSE, Json.Deserialize(GarnoviaPrefs.GetString(PREF_VIRTUAL_PURSE, PARAM_DEFAULT_LOCAL_DICTIONARY_DATA))},
                {PREF_HEART_TIMESTAMP_CONST, GarnoviaPrefs.GetInt(PREF_HEART_TIMESTAMP_CONST, UNIXTimestamp.GetUNIXTimestampInt(System.DateTime.UtcNow)) },
                {PREF_TUTORIAL, Json.Deserialize(GarnoviaPrefs.GetString(PREF_TUTORIAL, PARAM_DEFAULT_LOCAL_DICTIONARY_DATA))},
                {PREF_NEXT_FREE_SUMMONED, GarnoviaPrefs.GetInt(PREF_NEXT_FREE_SUMMONED, UNIXTimestamp.GetUNIXTimestampInt(BonSinglatonTemplate<PlayerData>.instance.GetNextFreeSummonTime()))},
                {PREF_NEXT_FREE_DAILY, GarnoviaPrefs.GetInt(PREF_NEXT_FREE_DAILY, UNIXTimestamp.GetUNIXTimestampInt(BonSinglatonTemplate<PlayerData>.instance.GetNextDailyTime()))},
                {PREF_NEXT_MASTER_TEAM, GarnoviaPrefs.GetInt(PREF_NEXT_MASTER_TEAM, UNIXTimestamp.GetUNIXTimestampInt(BonSinglatonTemplate<PlayerData>.instance.GetNextMasterTeamTime()))},
                {"FLURRY_SHOWN_PREFIX", Json.Deserialize(GarnoviaPrefs.GetString("FLURRY_SHOWN_PREFIX", PARAM_DEFAULT_LOCAL_ARRAY_DATA)) },
                {"PREF_QUEST", Json.Deserialize(GarnoviaPrefs.GetString("PREF_QUEST", PARAM_DEFAULT_LOCAL_DICTIONARY_DATA))},
            };
            // Overrides are applied in order, skipping nulls: {currentLevel: 5} followed by
            // {currentLevel: 6} leaves currentLevel at 6.
            for (int i = 0; i < dictionaries.Length; i++)
            {
                if (dictionaries[i] == null)
                {
                    continue;
                }
                foreach (KeyValuePair<string, object> item in dictionaries[i])
                {
                    localData[item.Key] = item.Value;
                }
            }
            return localData;
        }

        /// <summary>
        /// Same snapshot as GetLocalData plus PARAM_DAILY_BONUS_DAY (-1 when unset), serialised to
        /// JSON text; uploads and account creation send this.
        /// </summary>
        public string GetLocalDataJSON(params Dictionary<string, object>[] dictionaries)
        {
            Dictionary<string, object> localData = new Dictionary<string, object> 
            {
                {CDC_STORAGE_AMOUNT, GarnoviaPrefs.GetInt(CDC_STORAGE_AMOUNT, 0)},
                {CURRENT_LEVEL, GarnoviaPrefs.GetInt(CURRENT_LEVEL, 0)},
                {PARAM_DAILY_BONUS_DAY, GarnoviaPrefs.GetInt(PARAM_DAILY_BONUS_DAY, -1)},
                {PLAYER_XP_DATA_XP, GarnoviaPrefs.GetInt(PLAYER_XP_DATA_XP, 0)},
                {PREF_HERO_DATA, Json.Deserialize(GarnoviaPrefs.GetString(PREF_HERO_DATA, PARAM_DEFAULT_LOCAL_DICTIONARY_DATA))},
                {PREF_PLAYER_SPECIAL_WARRIOR_UNLOCK, Json.Deserialize(GarnoviaPrefs.GetString(PREF_PLAYER_SPECIAL_WARRIOR_UNLOCK, PARAM_DEFAULT_LOCAL_DICTIONARY_DATA))},
                {PREF_PLAYER_HIGHSCORE, Json.Deserialize(GarnoviaPrefs.GetString(PREF_PLAYER_HIGHSCORE, PARAM_DEFAULT_LOCAL_DICTIONARY_DATA))},
                {PREF_PLAYER_MAXIMUM_COMBO, Json.Deserialize(GarnoviaPrefs.GetString(PREF_PLAYER_MAXIMUM_COMBO, PARAM_DEFAULT_LOCAL_DICTIONARY_DATA))},
                {PREF_PLAYER_STATUS_DATA, Json.Deserialize(GarnoviaPrefs.GetString(PREF_PLAYER_STATUS_DATA, PARAM_DEFAULT_LOCAL_ARRAY_DATA))},
                {PREF_PLAYER_WORLD_UNLOCK, Json.Deserialize(GarnoviaPrefs.GetString(PREF_PLAYER_WORLD_UNLOCK, PARAM_DEFAULT_LOCAL_DICTIONARY_DATA))},
                {PREF_WARRIOR_DATA, Json.Deserialize(GarnoviaPrefs.GetString(PREF_WARRIOR_DATA, PARAM_DEFAULT_LOCAL_ARRAY_DATA))},
                {PREF_WARRIOR_SLOTS, GarnoviaPrefs.GetInt(PREF_WARRIOR_SLOTS, 8)},
                {PREF_VIRTUAL_PURSE, Json.Deserialize(GarnoviaPrefs.GetString(PREF_VIRTUAL_PURSE, PARAM_DEFAULT_LOCAL_DICTIONARY_DATA))},
                {PREF_HEART_TIMESTAMP_CONST, GarnoviaPrefs.GetInt(PREF_HEART_TIMESTAMP_CONST, UNIXTimestamp.GetUNIXTimestampInt(System.DateTime.UtcNow)) },
                {PREF_TUTORIAL, Json.Deserialize(GarnoviaPrefs.GetString(PREF_TUTORIAL, PARAM_DEFAULT_LOCAL_DICTIONARY_DATA))},
                {PREF_NEXT_FREE_SUMMONED, GarnoviaPrefs.GetInt(PREF_NEXT_FREE_SUMMONED, UNIXTimestamp.GetUNIXTimestampInt(BonSinglatonTemplate<PlayerData>.instance.GetNextFreeSummonTime()))},
                {PREF_NEXT_FREE_DAILY, GarnoviaPrefs.GetInt(PREF_NEXT_FREE_DAILY, UNIXTimestamp.GetUNIXTimestampInt(BonSinglatonTemplate<PlayerData>.instance.GetNextDailyTime()))},
                {PREF_NEXT_MASTER_TEAM, GarnoviaPrefs.GetInt(PREF_NEXT_MASTER_TEAM, UNIXTimestamp.GetUNIXTimestampInt(BonSinglatonTemplate<PlayerData>.instance.GetNextMasterTeamTime()))},
                {"FLURRY_SHOWN_PREFIX", Json.Deserialize(GarnoviaPrefs.GetString("FLURRY_SHOWN_PREFIX", PARAM_DEFAULT_LOCAL_ARRAY_DATA)) },
                {"PREF_QUEST", Json.Deserialize(GarnoviaPrefs.GetString("PREF_QUEST", PARAM_DEFAULT_LOCAL_DICTIONARY_DATA))},
            };
            for (int i = 0; i < dictionaries.Length; i++)
            {
                if (dictionaries[i] == null)
                {
                    continue;
                }
                foreach (KeyValuePair<string, object> item in dictionaries[i])
                {
                    localData[item.Key] = item.Value;
                }
            }
            return Json.Serialize(localData);
        }
        
        #endregion
        // Ticking Time to keep the server time is updated
        #region Ticking Time
        IEnumerator TimeTicking()
        {
            // Resetting the counter here gives each restart from RetrievingServerTime a zero
            // start.
            TimeSpan oneSecondTimspan = new TimeSpan(0, 0, 0, 1);
            afterRetrievingServerTime = new TimeSpan();
            while (true)
            {
                // Loops until stopped, adding one second after each one-second wait.
                yield return new WaitForSeconds(1);
                afterRetrievingServerTime = afterRetrievingServerTime.Add(oneSecondTimspan);
            }
        }

        #endregion
    }
}
