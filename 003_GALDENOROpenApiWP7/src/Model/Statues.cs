/*
 * Holds one status item read from JSON and raises change notifications so listeners learn when a
 * field is set. Newtonsoft.Json's opt-in mode maps only the properties marked with JsonProperty,
 * each to a snake_case key except RetweetCreatedAt, which uses its own name. Every property setter
 * compares the new value with the stored one and calls OnPropertyChanged with the property's name
 * only on a real change, so assigning the same value again stays silent. Equality and hashing come
 * from ID alone, so two instances with the same ID count as one status in lists and sets.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace GALDENOR.Open.Api.Model
{
    /// <summary>
    /// With OptIn, a public property without JsonProperty is neither read nor written, so a new
    /// field needs both the attribute and a key.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Statues : INotifyPropertyChanged
    {
        /// <summary>
        /// Every backing field starts as null, false or 0, except _flag.
        /// </summary>
        private String _id;
        private String _source;
        /// <summary>
        /// When the JSON has no flag key, the deserializer never calls the setter and this default
        /// stays in place instead of null.
        /// </summary>
        private String _flag = "normal";
        private Users _user;
        /// <summary>
        /// Timestamps are kept as raw strings, so no date parsing or time zone conversion happens
        /// here and any ordering by them is textual.
        /// </summary>
        private String _createdAt;
        private String _text;
        private String _inReplyToStatusId;
        private String _inReplyToUserId;
        private String _inReplyToScreenName;
        /// <summary>
        /// Both counts stay 0 when the JSON omits them.
        /// </summary>
        private int _retweetCount;
        private int _commentsCount;
        private String _favoritedAt;
        private String _inReplyToStatusText;
        private String _inReplyToUserName;
        private bool _favorited;
        private String _cursorId;
        private String _rootInReplyToStatusId;
        private bool _isRetweetByUser;
        private String _retweetUserId;
        private String _retweetUserName;
        private String _retweetUserScreenName;
        private String _retweetCreatedAt;
        private String _rootInReplyToUserId;     
        private String _rootInReplyToScreenName;
        private String _rootInReplyToUserName;
        private String _rootInReplyToStatusText;
       
        [JsonProperty("created_at")]
        public String CreatedAt
        {
            get
            {
                return _createdAt;
            }
            set
            {
                // String != compares contents, so the same text in a new string instance fires
                // nothing, while a change from null to "" does fire.
                if (value != _createdAt)
                {
                    _createdAt = value;
                    // The name passed must match the property name exactly, or listeners watching
                    // that name will not see the change.
                    OnPropertyChanged("CreatedAt");
                }

            }
        }

        /// <summary>
        /// ID is a string, so equality is by text: "10" and "010" are different statuses.
        /// </summary>
        [JsonProperty("id")]
        public String ID
        {
            get
            {
                return _id;
            }
            set
            {
                if (value != _id)
                {
                    _id = value;
                    OnPropertyChanged("ID");
                }
            }
        }

        [JsonProperty("text")]
        public String Text
        {
            get
            {
                return _text;
            }
            set
            {
                if (value != _text)
                {
                    _text = value;
                    OnPropertyChanged("Text");
                }
            }
        }

        [JsonProperty("source")]
        public String Source
        {
            get
            {
                return _source;
            }
            set
            {
                if (value != _source)
                {
                    _source = value;
                    OnPropertyChanged("Source");
                }
            }
        }
        [JsonProperty("flag")]
        public string Flag
        {
            get
            {
                return _flag;
            }
            set
            {
                // The operands are in the reverse order from most setters, which gives the same
                // result for string comparison.
                if (_flag != value)
                {
                    _flag = value;
                    OnPropertyChanged("Flag");
                }
            }
        }
        [JsonProperty("favorited")]
        public bool Favorited
        {
            get
            {
                return _favorited;
            }
            set
            {
                // On a fresh instance, assigning false raises nothing, because false is already
                // stored.
                if (value != _favorited)
                {
                    _favorited = value;
                    OnPropertyChanged("Favorited");
                }
            }
        }
        /// <summary>
        /// The InReplyTo properties are independent; nothing here checks that the id, user and name
        /// fields agree with one another.
        /// </summary>
        [JsonProperty("in_reply_to_status_id")]
        public String InReplyToStatusID
        {
            get
            {
                return _inReplyToStatusId;
            }
            set
            {
                if (value != _inReplyToStatusId)
                {
                    _inReplyToStatusId = value;
                    OnPropertyChanged("InReplyToStatusID");
                }
            }
        }
        [JsonProperty("in_reply_to_user_id")]
        public String InReplyToUserID
        {
            get
            {
                return _inReplyToUserId;
            }
            set
            {
                if (value != _inReplyToUserId)
                {
                    _inReplyToUserId = value;
                    OnPropertyChanged("InReplyToUserID");
                }
            }
        }
        [JsonProperty("in_reply_to_screen_name")]
        public String InReplyToScreenName
        {
            get
            {
                return _inReplyToScreenName;
            }
            set
            {
                if (value != _inReplyToScreenName)
                {
                    _inReplyToScreenName = value;
                    OnPropertyChanged("InReplyToScreenName");
                }
            }
        }
        /// <summary>
        /// Replacing User fires a change for User only; edits made inside the nested object raise
        /// no event from this class.
        /// </summary>
        [JsonProperty("user")]
        public Users User
        {
            get
            {
                return _user;
            }
            set
            {
                if (value != _user)
                {
                    _user = value;
                    OnPropertyChanged("User");
                }
            }
        }

        /// <summary>
        /// A JSON null for an int property makes Newtonsoft.Json throw during deserialization
        /// rather than store 0.
        /// </summary>
        [JsonProperty("retweet_count")]
        public int RetweetCount
        {
            get
            {
                return _retweetCount;
            }
            set
            {
                // Value comparison of ints: assigning 0 on a fresh instance fires nothing, while 0
                // then 5 fires once.
                if (value != _retweetCount)
                {
                    _retweetCount = value;
                    OnPropertyChanged("RetweetCount");
                }
            }
        }

        [JsonProperty("comments_count")]
        public int CommentsCount
        {
            get
            {
                return _commentsCount;
            }
            set
            {
                if (value != _commentsCount)
                {
                    _commentsCount = value;
                    OnPropertyChanged("CommentsCount");
                }
            }
        }

        [JsonProperty("favorited_at")]
        public String FavoritedAt
        {
            get
            {
                return _favoritedAt;
            }
            set
            {
                // Setting the same timestamp string again, for example after a refresh, raises no
                // event.
                if (_favoritedAt != value)
                {
                    _favoritedAt = value;
                    OnPropertyChanged("FavoritedAt");
                }
            }
        }

        [JsonProperty("in_reply_to_status_text")]
        public String InReplyToStatusText
        {
            get
            {
                return _inReplyToStatusText;
            }
            set
            {
                if (_inReplyToStatusText != value)
                {
                    _inReplyToStatusText = value;
                    OnPropertyChanged("InReplyToStatusText");
                }
            }
        }

        [JsonProperty("in_reply_to_user_name")]
        public String InReplyToUserName
        {
            get
            {
                return _inReplyToUserName;
            }
            set
            {
                if (_inReplyToUserName != value)
                {
                    _inReplyToUserName = value;
                    OnPropertyChanged("InReplyToUserName");
                }
            }
        }

        [JsonProperty("cursor_id")]
        public String CursorId
        {
            get
            {
                return _cursorId;
            }
            set
            {
                if (_cursorId != value)
                {
                    _cursorId = value;
                    OnPropertyChanged("CursorId");
                }
            }
        }

        [JsonProperty("root_in_reply_to_status_id")]
        public String RootInReplyToStatusId
        {
            get
            {
                return _rootInReplyToStatusId;
            }
            set
            {
                if (_rootInReplyToStatusId != value)
                {
                    _rootInReplyToStatusId = value;
                    OnPropertyChanged("RootInReplyToStatusId");
                }
            }
        }

        /// <summary>
        /// Nothing here ties the Retweet properties below to this flag; they can hold values while
        /// it is false.
        /// </summary>
        [JsonProperty("is_retweet_by_user")]
        public bool IsRetweetByUser
        {
            get
            {
                return _isRetweetByUser;
            }
            set
            {
                if (_isRetweetByUser != value)
                {
                    _isRetweetByUser = value;
                    OnPropertyChanged("IsRetweetByUser");
                }
            }
        }

        [JsonProperty("retweet_user_id")]
        public String RetweetUserId
        {
            get
            {
                return _retweetUserId;
            }
            set
            {
                if (_retweetUserId != value)
                {
                    _retweetUserId = value;
                    OnPropertyChanged("RetweetUserId");
                }
            }
        }

        [JsonProperty("retweet_user_name")]
        public String RetweetUserName
        {
            get
            {
                return _retweetUserName;
            }
            set
            {
                if (_retweetUserName != value)
                {
                    _retweetUserName = value;
                    OnPropertyChanged("RetweetUserName");
                }
            }
        }
        
        [JsonProperty("retweet_user_screen_name")]
        public String RetweetUserScreenName
        {
            get
            {
                return _retweetUserScreenName;
            }
            set
            {
                if (_retweetUserScreenName != value)
                {
                    _retweetUserScreenName = value;
                    OnPropertyChanged("RetweetUserScreenName");
                }
            }
        }
        
        /// <summary>
        /// This key is PascalCase, so the JSON must carry RetweetCreatedAt; when reading,
        /// Newtonsoft also accepts other letter cases of that name, but not retweet_created_at.
        /// </summary>
        [JsonProperty("RetweetCreatedAt")]
        public String RetweetCreatedAt
        {
            get
            {
                return _retweetCreatedAt;
            }
            set
            {
                if (_retweetCreatedAt != value)
                {
                    _retweetCreatedAt = value;
                    OnPropertyChanged("RetweetCreatedAt");
                }
            }
        }

        /// <summary>
        /// The Root properties are set on their own; nothing here derives them from the InReplyTo
        /// ones or checks that they agree.
        /// </summary>
        [JsonProperty("root_in_reply_to_user_id")]
        public String RootInReplyToUserId
        {
            get
            {
                return _rootInReplyToUserId;
            }
            set
            {
                if (value != _rootInReplyToUserId)
                {
                    _rootInReplyToUserId = value;
                    OnPropertyChanged("RootInReplyToUserId");
                }
            }
        }

        [JsonProperty("root_in_reply_to_screen_name")]
        public String RootInReplyToScreenName
        {
            get
            {
                return _rootInReplyToScreenName;
            }
            set
            {
                if (_rootInReplyToScreenName != value)
                {
                    _rootInReplyToScreenName = value;
                    OnPropertyChanged("RootInReplyToScreenName");
                }
            }
        }
        

        [JsonProperty("root_in_reply_to_user_name")]
        public String RootInReplyToUserName
        {
            get
            {
                return _rootInReplyToUserName;
            }
            set
            {
                if (_rootInReplyToUserName != value)
                {
                    _rootInReplyToUserName = value;
                    OnPropertyChanged("RootInReplyToUserName");
                }
            }
        }
        

        [JsonProperty("root_in_reply_to_status_text")]
        public String RootInReplyToStatusText
        {
            get
            {
                return _rootInReplyToStatusText;
            }
            set
            {
                if (_rootInReplyToStatusText != value)
                {
                    _rootInReplyToStatusText = value;
                    OnPropertyChanged("RootInReplyToStatusText");
                }
            }
        }

        
        
        /// <summary>
        /// Equality rests on ID alone; a null ID equals only a null ID.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The as cast yields null for null or for any object that is not a Statues or a
            // subclass, so such input returns false.
            var status = obj as Statues;
            if (status == null)
            {
                return false;
            }
            // string.Equals is ordinal and case-sensitive: IDs "42" and "42" give true, while "42"
            // and null give false.
            return string.Equals(status.ID, ID);
        }

        /// <summary>
        /// A typed overload for callers holding a Statues.
        /// </summary>
        public bool Equals(Statues status)
        {
            if (status == null)
            {
                return false;
            }
            // This overload follows the same rule as the object overload; it is picked at compile
            // time when the argument is typed Statues.
            return string.Equals(ID, status.ID);
        }

        /// <summary>
        /// A null ID gives 0. Changing ID while the status is in a hashed collection leaves it under
        /// the old hash and lookups miss it.
        /// </summary>
        public override int GetHashCode()
        {
            // Using the string hash of ID keeps this in line with Equals, so equal IDs always give
            // equal hashes.
            return ID == null ? 0 : ID.GetHashCode();
        }

        public override string ToString()
        {
            // IsNullOrEmpty turns a null Text into "", so ToString never returns null; any
            // non-empty Text is returned unchanged.
            return !string.IsNullOrEmpty(Text) ? Text : string.Empty;
        }


        /// <summary>
        /// The event runs its handlers on the thread that calls the setter, and that includes
        /// setters called during deserialization once a handler is attached.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every setter in this class routes through this method, so a subclass that overrides it
        /// sees every change.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first stops a concurrent unsubscribe from making it
            // null between the check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
