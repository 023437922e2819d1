/*
 * Holds one user's profile as read from JSON by Json.NET and exposes it for data binding. The
 * class opts in to serialization, so only members marked with JsonProperty are read or written,
 * each under the key named in its attribute. Each property setter stores into its private field
 * and then calls OnPropertyChanged with the property's own name, which raises PropertyChanged for
 * bound views. All setters except Reason's skip both steps when the new value is not different.
 * Identity rests on ID alone: Equals and GetHashCode look only at it, and ToString gives the
 * screen name for display.
 */
using System;
using Newtonsoft.Json;
using System.ComponentModel;

namespace GALDENOR.Open.Api.Model
{
    /// <summary>
    /// 用户
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Users : INotifyPropertyChanged
    {
        /// <summary>
        /// ID is the field that Equals and GetHashCode read, so two objects with the same ID count
        /// as one user no matter what else they hold.
        /// </summary>
        private string _id;
        /// <summary>
        /// 用户UID
        /// </summary>
        [JsonProperty("id")]
        public string ID
        {
            get
            {
                return this._id;
            }
            set
            {
                // For strings, != compares contents, so assigning a new string equal to the
                // current one raises no event.
                if (value != _id)
                {
                    _id = value;
                    // The name passed here must match the property name exactly, or bound views
                    // will not refresh. Renaming the property therefore means renaming this string
                    // as well. The JSON key in the attribute is separate and does not change with
                    // the C# name.
                    OnPropertyChanged("ID");
                }
            }
        }
        private string _screenName;
        /// <summary>
        /// 用户名
        /// </summary>
        [JsonProperty("screen_name")]
        public string ScreenName
        {
            get
            {
                return this._screenName;
            }
            set
            {
                if (value != _screenName)
                {
                    _screenName = value;
                    OnPropertyChanged("ScreenName");
                }
            }
        }
        private string _name;
        /// <summary>
        /// 用户昵称
        /// </summary>
        [JsonProperty("name")]
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                if (value != _name)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// The status object nested in the user's JSON is read into its own Statues instance.
        /// </summary>
        private Statues _status;
        /// <summary>
        /// 用户发布的最新微博
        /// </summary>
        [JsonProperty("status")]
        public Statues Status
        {
            get
            {
                return this._status;
            }
            set
            {
                // The event fires only when != reports that the value differs from the stored one.
                if (value != _status)
                {
                    _status = value;
                    OnPropertyChanged("Status");
                }
            }
        }

        private string _location;
        /// <summary>
        /// 当前位置
        /// </summary>
        [JsonProperty("location")]
        public string Location
        {
            get
            {
                return this._location;
            }
            set
            {
                if (value != _location)
                {
                    _location = value;
                    OnPropertyChanged("Location");
                }
            }
        }

        private string _description;
        /// <summary>
        /// 个人描述
        /// </summary>
        [JsonProperty("description")]
        public string Description
        {
            get
            {
                return this._description;
            }
            set
            {
                if (value != _description)
                {
                    _description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        private string _url;
        /// <summary>
        /// 个人主页
        /// </summary>
        [JsonProperty("url")]
        public string Url
        {
            get
            {
                return this._url;
            }
            set
            {
                if (value != _url)
                {
                    _url = value;
                    OnPropertyChanged("Url");
                }
            }
        }

        /// <summary>
        /// Only the image address is stored here, as a string; the image itself is not loaded by
        /// this class.
        /// </summary>
        private string _profileImageUrl;
        /// <summary>
        /// 用户头像
        /// </summary>
        [JsonProperty("profile_image_url")]
        public string ProfileImageUrl
        {
            get
            {
                return this._profileImageUrl;
            }
            set
            {
                if (value != _profileImageUrl)
                {
                    _profileImageUrl = value;
                    OnPropertyChanged("ProfileImageUrl");
                }
            }
        }

        private string _gender;
        /// <summary>
        /// 用户性别
        /// </summary>
        [JsonProperty("gender")]
        public string Gender
        {
            get
            {
                return this._gender;
            }
            set
            {
                if (value != _gender)
                {
                    _gender = value;
                    OnPropertyChanged("Gender");
                }
            }
        }

        /// <summary>
        /// A count missing from the JSON keeps the int default of 0. Setting 0 on a fresh object
        /// raises no event, because the value does not change.
        /// </summary>
        private int _followersCount;
        /// <summary>
        /// 粉丝数量
        /// </summary>
        [JsonProperty("followers_count")]
        public int FollowersCount
        {
            get
            {
                return this._followersCount;
            }
            set
            {
                // Each count setter uses the same guard: an unchanged number is neither stored
                // again nor announced.
                if (value != _followersCount)
                {
                    _followersCount = value;
                    OnPropertyChanged("FollowersCount");
                }
            }
        }

        private int _friendsCount;
        /// <summary>
        /// 关注的用户数量
        /// </summary>
        [JsonProperty("friends_count")]
        public int FriendsCount
        {
            get
            {
                return this._friendsCount;
            }
            set
            {
                if (value != _friendsCount)
                {
                    _friendsCount = value;
                    OnPropertyChanged("FriendsCount");
                }
            }
        }

        private int _statusesCount;
        /// <summary>
        /// 微博数量
        /// </summary>
        [JsonProperty("statuses_count")]
        public int StatusesCount
        {
            get
            {
                return this._statusesCount;
            }
            set
            {
                if (value != _statusesCount)
                {
                    _statusesCount = value;
                    OnPropertyChanged("StatusesCount");
                }
            }
        }

        /// <summary>
        /// The JSON key is spelled "favourites_count" while the property is FavoritesCount. Only
        /// the attribute decides which key is read.
        /// </summary>
        private int _favoritesCount;
        /// <summary>
        /// 收藏的数量
        /// </summary>
        [JsonProperty("favourites_count")]
        public int FavoritesCount
        {
            get
            {
                return this._favoritesCount;
            }
            set
            {
                if (value != _favoritesCount)
                {
                    _favoritesCount = value;
                    OnPropertyChanged("FavoritesCount");
                }
            }
        }

        /// <summary>
        /// The creation time is kept as the raw string from the reply, with no parsing into a date.
        /// </summary>
        private string _createdAt;
        /// <summary>
        /// 创建时间
        /// </summary>
        [JsonProperty("created_at")]
        public string CreatedAt
        {
            get
            {
                return this._createdAt;
            }
            set
            {
                if (value != _createdAt)
                {
                    _createdAt = value;
                    OnPropertyChanged("CreatedAt");
                }
            }
        }

        /// <summary>
        /// The bool flags start as false and stay false when their keys are absent from the JSON.
        /// </summary>
        private bool _blocking;
        /// <summary>
        /// 当前登陆用户是否能被这个用户关注
        /// </summary>
        [JsonProperty("blocking")]
        public bool Blocking
        {
            get { return _blocking; }
            set
            {
                if (value != _blocking)
                {
                    _blocking = value;
                    OnPropertyChanged("Blocking");
                }
            }
        }

        private bool _following;
        /// <summary>
        /// 是否是超级关注,微博已废弃
        /// </summary>
        [JsonProperty("following")]
        public bool Following
        {
            get { return _following; }
            set
            {
                if (_following != value)
                {
                    _following = value;
                    OnPropertyChanged("Following");
                }
            }
        }


        private bool _followedBy;
        /// <summary>
        /// 是否是我关注的
        /// </summary>
        [JsonProperty("followed_by")]
        public bool FollowedBy
        {
            get { return _followedBy; }
            set
            {
                if (_followedBy != value)
                {
                    _followedBy = value;
                    OnPropertyChanged("FollowedBy");
                }
            }
        }

        private bool _verified;
        /// <summary>
        /// 是否是微博认证用户，大V
        /// </summary>
        [JsonProperty("verified")]
        public bool Verified
        {
            get { return _verified; }
            set
            {
                if (_verified != value)
                {
                    _verified = value;
                    OnPropertyChanged("Verified");
                }
            }
        }

        /// <summary>
        /// This key and the ones below are camelCase ("realName", "sysTag"), unlike the snake_case
        /// keys above. Each must match the reply exactly, or the property stays null.
        /// </summary>
        private string _realName;
        /// <summary>
        /// 真实姓名
        /// </summary>
        [JsonProperty("realName")]
        public string RealName
        {
            get { return _realName; }
            set
            {
                if (_realName != value)
                {
                    _realName = value;
                    OnPropertyChanged("RealName");
                }
            }
        }

        /// <summary>
        /// For arrays, != compares references, not contents. Assigning a new array with the same
        /// items still raises the event. Changing an element inside the current array raises
        /// nothing, because the setter is never called.
        /// </summary>
        private string[] _sysTag;
        /// <summary>
        /// 系统标注标签，一般是新闻媒体、名人明星、网站
        /// </summary>
        [JsonProperty("sysTag")]
        public string[] SysTag
        {
            get
            {
                return _sysTag;
            }
            set
            {
                if (_sysTag != value)
                {
                    _sysTag = value;
                    OnPropertyChanged("SysTag");
                }
            }
        }

        /// <summary>
        /// The property is read and written under the JSON key "icorp" and follows the same
        /// change-checked pattern as the others.
        /// </summary>
        private string _icorp;
        [JsonProperty("icorp")]
        public string Icorp
        {
            get
            {
                return _icorp;
            }
            set
            {
                if (_icorp != value)
                {
                    _icorp = value;
                    OnPropertyChanged("Icorp");
                }
            }
        }

        private string _darenRec;
        /// <summary>
        /// 达人推荐理由
        /// </summary>
        [JsonProperty("darenRec")]
        public string DarenRec
        {
            get
            {
                return _darenRec;
            }
            set
            {
                if (_darenRec != value)
                {
                    _darenRec = value;
                    OnPropertyChanged("DarenRec");
                }
            }
        }

        /// <summary>
        /// Like SysTag, this array is compared by reference in its setter, so edits to its elements
        /// are never announced.
        /// </summary>
        private string[] _userTag;
        /// <summary>
        /// 用户标签
        /// </summary>
        [JsonProperty("userTag")]
        public string[] UserTag
        {
            get
            {
                return _userTag;
            }
            set
            {
                if (_userTag != value)
                {
                    _userTag = value;
                    OnPropertyChanged("UserTag");
                }
            }
        }

        private string _reason;
        /// <summary>
        /// 推荐理由
        /// </summary>
        [JsonProperty("reason")]
        public string Reason
        {
            get
            {
                return _reason;
            }
            set
            {
                // This setter has no change check, so it stores the value and raises
                // PropertyChanged even when the same value is assigned again.
                _reason = value;
                OnPropertyChanged("Reason");
            }
        }

        /// <summary>
        /// Two users are equal when their IDs are equal, whatever their other fields hold; a null ID
        /// equals only a null ID.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The as cast yields null both for a null argument and for an object of another type,
            // so both cases end in false.
            Users item = obj as Users;
            if (item == null)
            {
                return false;
            }
            // The static string.Equals compares contents and treats two nulls as equal, so two
            // users with no ID compare equal.
            return string.Equals(item.ID, ID);
        }

        /// <summary>
        /// This overload is picked over the object one when the argument's static type is Users.
        /// </summary>
        public bool Equals(Users user)
        {
            // A null argument returns false instead of throwing.
            if (user == null)
            {
                return false;
            }
            // Gives the same result as the object overload for any non-null user.
            return string.Equals(ID, user.ID);
        }

        /// <summary>
        /// This matches Equals: the same ID gives the same hash, so sets and dictionaries treat
        /// copies from different replies as one user. A null ID gives 0.
        /// </summary>
        public override int GetHashCode()
        {
            // The same ID gives the same hash, as Equals requires; a null ID maps to 0, which
            // matches every other user with a null ID.
            return ID == null ? 0 : ID.GetHashCode();
        }

        public override string ToString()
        {
            // ToString never returns null: a missing or empty screen name gives string.Empty. For
            // example, a user with ScreenName "abc" shows as "abc", and one with ScreenName null
            // shows as "".
            if (!string.IsNullOrEmpty(ScreenName))
            {
                return this.ScreenName;
            }
            else
            {
                return string.Empty;
            }
        }

        #region INotifyPropertyChanged 成员
        /// <summary>
        /// Views subscribe here. Every setter above routes through OnPropertyChanged to raise this
        /// event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The method is virtual, so a subclass can override it to react to or filter change
        /// notices. Any override must still raise the event, or bindings stop updating.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, and the call is skipped, so setting
            // properties on an unbound object just stores values.
            if (this.PropertyChanged != null)
            {
                // The sender is this object, and the arguments carry the name the setter passed
                // in.
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion 
    }
}
