/*
 * Loads the game's configuration text through a config entity and applies it to this object and to
 * global URL settings. A QPAll query starts the entity load. The load callback wraps the text in
 * an OPSetResult, passes it to SetQueryResult, and unloads the entity. The result step parses the
 * JSON into a GameInfo, copies its fields here and to LJGlobal, and points crash logging at the
 * log URL before reporting completion. Changes carry nothing: ChangeImp is empty, and
 * SetChangeResultImp reports an empty list.
 */
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJPDtGameInfo : LJDtGameInfo, LJIProtectedData
    {
        /// <summary>
        /// parts is keyed by parameter type, so only QPAll queries reach PartAll.
        /// </summary>
        public LJPDtGameInfo()
        {
            parts[typeof (QPAll)] = new PartAll(this);
        }

        #region Interface LJIProtectedData

        /// <summary>
        /// Each interface method hides the base one with new and forwards to the matching Imp
        /// method.
        /// </summary>
        public new void Query(List<LJDtQueryParam> queryParams, DataQueryHandler queryHandler)
        {
            this.QueryImp(queryParams, queryHandler);
        }

        public new void SetQueryResult(List<LJDtOperationParam> operationParams)
        {
            this.SetQueryResultImp(operationParams);
        }

        public new void Change(List<LJDtOperationParam> operationParams)
        {
            this.ChangeImp(operationParams);
        }

        public new void SetChangeResult(List<LJDtOperationParam> operationParams)
        {
            this.SetChangeResultImp(operationParams);
        }

        public new void AddChangeHandler(DataChangeHandler handler)
        {
            this.AddChangeHandlerImp(handler);
        }

        public new void DelChangeHandler(DataChangeHandler handler)
        {
            this.DelChangeHandlerImp(handler);
        }

        #endregion

        protected class OPSetResult : LJDtOperationParam
        {
            public string Content { get; set; }
        }

        protected class PartAll : Part
        {
            /// <summary>
            /// Holds the entity from the start of the load until its callback, which unloads it and
            /// clears this field.
            /// </summary>
            protected Entity.Config.LJEntityConfig entity;

            public PartAll(LJData data)
                : base(data)
            { }

            #region Operations

            protected override void QueryImp(LJDtQueryParam param)
            {
                var p = param as LJData.QPAll;
                // Parameters of other types are ignored and get no result.
                if (p == null)
                    return;


                entity = new Entity.Config.LJEntityConfig();
                entity.Load(0, OnEntityLoaded, false);
            }

            protected void OnEntityLoaded()
            {
                var content = entity.GetText();
                var op = new OPSetResult();
                op.Content = content;
                this.SetQueryResult(op);

                // The text was already read into content, so releasing the entity here does not
                // affect the result passed on.
                entity.Unload();
                entity = null;
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                var p = param as OPSetResult;
                if (p == null)
                    return;

                if (string.IsNullOrEmpty(p.Content))
                {
                    // Empty text sets StateEnum.None and returns without OnSetQueryResult, so no
                    // completion is reported.
                    this.state = StateEnum.None;
                    return;
                }

                GameInfo info = null;
                if (!string.IsNullOrEmpty(p.Content))
                {
                    var setting = new JsonFx.Json.JsonReaderSettings();
                    setting.AllowNullValueTypes = true;
                    setting.AllowUnquotedObjectKeys = false;
                    var reader = new JsonFx.Json.JsonReader(p.Content, setting);
                    info = reader.Deserialize(typeof(GameInfo)) as GameInfo;
                }

                // A parse that yields no GameInfo is handled like empty text.
                if (info == null)
                {
                    this.state = StateEnum.None;
                    return;
                }

                // data is the LJPDtGameInfo that created this part in its constructor.
                LJPDtGameInfo gameInfo = this.data as LJPDtGameInfo;

                gameInfo.GameId = info.GameId;
                gameInfo.GameName = info.GameName;
                gameInfo.ResourceVersion = (ushort)info.ResourceVersion;
                gameInfo.AdStatus = info.AdStatus;
                gameInfo.TalkingData = info.TalkingData;
                gameInfo.GameUrls = info.GameUrls;
                gameInfo.gameServerInfos = info.GameServerInfos;
                gameInfo.NeedForceUpdate = info.NeedForceUpdate;
                gameInfo.AdState = info.AdState;
                gameInfo.NoticeState = info.NoticeState;
                gameInfo.NoticeUrl = info.NoticeUrl;
                gameInfo.FeedbackUrl = info.FeedbackUrl;
                gameInfo.UpdateState = info.UpdateState;
                gameInfo.UpdateUrl = info.UpdateUrl;
                gameInfo.MaintenanceNoticeState = info.MaintenanceNoticeState;
                gameInfo.MaintenanceNoticeUrl = info.MaintenanceNoticeUrl;
                gameInfo.MaintenanceWillNoticeState = info.MaintenanceWillNoticeState;
                gameInfo.MaintenanceWillNoticeUrl = info.MaintenanceWillNoticeUrl;
                gameInfo.PushMessageRegisterDeviceTokenUrl = info.PushMessageRegisterDeviceTokenUrl;
                gameInfo.LowSpeedValue = info.LowSpeedValue;
                gameInfo.MfaceResVersion = info.MfaceResVersion;
				gameInfo.GameServerTeams = info.GameServerTeams;
				gameInfo.MD5CheckState = info.MD5CheckState;
				gameInfo.NoThreadModelKey = info.NoThreadModelKey;

				// These URLs go to static LJGlobal fields, not to this object, so every successful
				// query overwrites them process-wide.
				LJGlobal.CaldaLioIdentifyServerUrl = info.CaldaLioIdentifyServerUrl;
				LJGlobal.ChangeCaldaLioIdentifyServerUrl = info.ChangeCaldaLioIdentifyServerUrl;
				LJGlobal.ChangeCaldaLioIdentifyUrl = info.ChangeCaldaLioIdentifyUrl;
				LJGlobal.CaldaLioServerInfosUrl = info.CaldaLioServerInfosUrl;
				LJGlobal.CaldaLioGetSwitchCodeUrl = info.CaldaLioSwitchCodeConfirmUrl;
				LJGlobal.CaldaLioAllServerInfoUrl = info.CaldaLioAllServerInfoUrl;

                // A null GameUrls throws here, after the fields above are copied, and
                // OnSetQueryResult is not reached.
                LJCatchCrash.SetLogUrl(gameInfo.GameUrls.LogUrl);

                this.OnSetQueryResult();
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                // Reports completion with an empty list, since ChangeImp makes no changes.
                this.OnSetChangeResult(new System.Collections.Generic.List<LJDtOperationParam>());
            }

            #endregion
        }
    }
}
