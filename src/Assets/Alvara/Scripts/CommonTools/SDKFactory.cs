/*
 * Routes game requests for platform services such as billing, ads, push notices, sharing,
 * achievements, leaderboards and friends to a native Android helper. Callers get the shared
 * instance from Instance and pass an SDKTYPE plus an optional string to GetFunction, which
 * switches to one private method per value. Most of those methods log a line and call the static
 * AndroidPlugin with a Java method name and arguments; some only log. AndroidPlugin calls either a
 * static Java method on the helper class or a method on its currentActivity object, depending on
 * bIsPlugin, and catches and logs any exception.
 */
using System;
using NorneFen;
using UnityEngine;

public class SDKFactory
{
    /// <summary>
    /// Created lazily on the first Instance call and returned on every later call; it holds no
    /// other state.
    /// </summary>
    private static SDKFactory Singleton = null;
    /// <summary>
    /// Chooses how AndroidPlugin reaches Java: false calls static methods on the helper class, true
    /// calls instance methods on its currentActivity field.
    /// </summary>
    private static bool bIsPlugin = false;

    public static SDKFactory Instance()
    {
        if (Singleton == null)
        {
            Singleton = new SDKFactory();
        }
        return Singleton;
    }

    /// <summary>
    /// funcName must match a Java method on the helper class, and obj is passed through as its
    /// arguments. Exceptions from loading the class or making the call are caught and logged, so
    /// callers carry on with no result and no exception.
    /// </summary>
    public static void AndroidPlugin(string funcName, params object[] obj)
    {
        if (!bIsPlugin)
        {
            try
            {
                // The using block releases the Java class reference once the call returns.
                using (AndroidJavaClass jc = new AndroidJavaClass("com.alvara.helper.U3dPlugin"))
                {
                    if (jc != null)
                    {
                        jc.CallStatic(funcName, obj);
                    }
                }
            }
            catch (Exception e)
            {
                AlvaraLogger.LogError("Unity Call Android: " + e.Message);
            }
        }
        else
        {
            try
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.alvara.helper.U3dPlugin"))
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call(funcName, obj);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("error:" + e);
            }
        }
    }


    /// <summary>
    /// Explicit numbering fixes each member's integer value, so adding or reordering members does
    /// not shift existing ones.
    /// </summary>
    public enum SDKTYPE
    {
        PLATFORMTYPE = 0,//取渠道包类型1:亚洲,2:欧美
        GAMECENTERCALL = 1,//唤醒GameCenter
        GAMECENTERUPLOADTHESCORE = 2,//Game Center 上传分数
        LANGUAGETYPE = 3,//拿语言参数
        BILLINGREQUESTPRICE = 4,//请求IAP，返回各道具价格
        BILLINGPRICE = 5,//得到价格
        BILLING = 6,//IAP支付
        RESTORE = 7,//恢复购买
        NOTICE = 8,//开启推送服务
        NOTICESTATE = 9,//获取推送状态
        CONVERT = 10,//激活码兑换
        PROMOTEHT = 11,//推荐功能
        PUSHPLAT = 12,//分享功能
        POPAD = 13,//插屏广告
        BANNERAD = 14,//BannerAD
        CLOSEBANNERAD = 15,//ClOSE BANNERAD
        GETVIDEOAD=16,//取视频广告信息
        PLAYVIDEOAD = 17,//播放视频广告
        POPADDEBUG =18,//插屏广告打开调式
        MUTE= 19,//静音状态参数
        EVENT= 20,//事件统计
        EXITAPP= 21,//退出Android App
        LOGIN = 22,//登录
        LOGINOUT=23,//注销
        SHARECIRCLE = 24,//统一分享
        SHARECIRCLEVIDEO=25,//视频分享
        SHOWACHIEVEMENT=26,//显示成就
        INCREMENTUNLOCKACHIEVEMENT=27,//更新成就
        UNLOCKACHIEVEMENT=28,//解锁成就
        SHOWLEADERBOAEDS=29,//显示排行榜
        LEADERBOAEDSSCORE=30,//排行榜上传分数
        GETFRIEND=31,//获取好友
        ADDFRIEND=32,//添加好友
        REVIEW =33,//review
    }

    /// <summary>
    /// Each SDKTYPE member has a case; an integer cast to SDKTYPE outside 0 to 33 matches none and
    /// does nothing. strParam is checked per case: the score upload needs a non-empty string;
    /// billing, code conversion, events, achievements and leaderboards need a non-null one; video
    /// play and both share calls pass it on even when null; the rest ignore it.
    /// </summary>
    public void GetFunction(SDKTYPE sdktype, string strParam)
    {
        switch (sdktype)
        {
            case SDKTYPE.PLATFORMTYPE://取渠道包类型
                this.GetPlatformType();
                break;
            case SDKTYPE.GAMECENTERCALL://唤醒GameCenter
                this.GameCenterCall();
                break;
            case SDKTYPE.GAMECENTERUPLOADTHESCORE:
                // An empty string is rejected here as well as null, unlike the other guarded
                // cases, which reject only null.
                if (!string.IsNullOrEmpty(strParam))
                {
                    this.GameCenterUploadTheScore(strParam);
                }
                break;
            case SDKTYPE.LANGUAGETYPE://拿语言参
                this.LanguageTypeCall();
                break;
            case SDKTYPE.BILLINGPRICE://得到价格
                this.BillingPrice();
                break;
            case SDKTYPE.BILLINGREQUESTPRICE://请求IAP
                this.BillingPriceRequest();
                break;
            case SDKTYPE.BILLING://IAP支付
                if (strParam != null)
                {
                    this.Billing(strParam);
                }
                break;
            case SDKTYPE.RESTORE:
                this.Restore();
                break;
            case SDKTYPE.NOTICE://开启推送服务
                this.Notice();
                break;
            case SDKTYPE.NOTICESTATE://推送状态
                this.NoticeState();
                break;
            case SDKTYPE.CONVERT://激活码
                if (strParam != null)
                {
                    this.ConvertCode(strParam);
                }
                break;
            case SDKTYPE.PROMOTEHT://推荐功能
                this.PromoteHT();
                break;
            case SDKTYPE.PUSHPLAT://分享功能
                this.PushPlat();
                break;
            case SDKTYPE.POPAD://插屏广告
                this.PopAD();
                break;
            case SDKTYPE.BANNERAD://Banner广告
                this.BannerAD();
                break;
            case SDKTYPE.CLOSEBANNERAD://ClOSEBANNER广告
                this.CloseBannerAD();
                break;
            case SDKTYPE.GETVIDEOAD://取视频广告信息
                this.GetVideoAD();
                break;
            case SDKTYPE.PLAYVIDEOAD://播放视频广告
                this.PlayVideoAD(strParam);
                break;
            case SDKTYPE.POPADDEBUG://插屏广告打开调式
                this.PopADDebug();
                break;
            case SDKTYPE.MUTE://静音状态
                this.GetMute();
                break;
            case SDKTYPE.EVENT://事件统计
                if (strParam != null)
                {
                    this.EventStatistics(strParam);
                }
                break;
            case SDKTYPE.EXITAPP:
                this.ExitApp();
                break;
            case SDKTYPE.LOGIN:
                this.Login();
                break;
            case SDKTYPE.LOGINOUT:
                this.LoginOut();
                break;
            case SDKTYPE.SHARECIRCLE:
                this.ShareCircle(strParam);
                break;
            case SDKTYPE.SHARECIRCLEVIDEO:
                this.ShareCircleVideo(strParam);
                break;
            case SDKTYPE.SHOWACHIEVEMENT:
                this.GetShowAchievement();
                break;
            case SDKTYPE.INCREMENTUNLOCKACHIEVEMENT:
                if(strParam!=null)
                {
                    this.GetIncrementAchievement(strParam);
                }
                break;
            case SDKTYPE.UNLOCKACHIEVEMENT:
                if (strParam != null)
                {
                    this.GetUnLockAchievement(strParam);
                }
                break;
            case SDKTYPE.SHOWLEADERBOAEDS:
                if (strParam != null)
                {
                    this.GetLeaderboards(strParam);
                }
                break;
            case SDKTYPE.LEADERBOAEDSSCORE:
                if (strParam != null)
                {
                    this.GetLeaderboardsScore(strParam);
                }
                break;
            case SDKTYPE.GETFRIEND:
                this.GetFriends();
                break;
            case SDKTYPE.ADDFRIEND:
                this.AddFriends();
                break;
            case SDKTYPE.REVIEW:
                this.Review();
                break;
        }
    }

    private void GetPlatformType()
    {

        AlvaraLogger.LogError("Unity Call Android GetPlatformType");
        try
        {
            // Requests the channel package type from the native helper; this method returns
            // nothing to its caller.
            AlvaraLogger.LogError("GetPlatformType");
            AndroidPlugin("Android_GetPlatformType");
        }
        catch (Exception e)
        {
            AlvaraLogger.LogError("Unity Call WP8: " + e.Message);
        }
    }

    private void GameCenterCall()
    {
        // Only logs; no native call is made for this request.
        AlvaraLogger.LogError("---------------IOS_GameCenterCall():");
    }

    private void GameCenterUploadTheScore(string strID)
    {
        // Only logs the score string; nothing is sent to native code.
        AlvaraLogger.LogError("---------------GameCenterUploadTheScore():" + strID);
    }

    private void LanguageTypeCall()
    {
        // Only logs; no language value is fetched or returned here.
        AlvaraLogger.LogError("---------------IOS_LanguageType():");
    }

    private void BillingPrice()
    {
        AlvaraLogger.LogError("---------------Unity Call Android_Billing():");
        AndroidPlugin("Android_BillingPrice");
    }

    private void BillingPriceRequest()
    {
    }

    private void Billing(string strID)
    {
        // The item id goes to the native billing call as its single argument.
        AlvaraLogger.LogError("---------------Unity Call Android_Billing():" + strID);
        AndroidPlugin("Android_Billing", strID);
    }

    private void Restore()
    {
        AlvaraLogger.LogError("------Restore-------");
        // Sends no arguments; only the Java method name identifies the request.
        AndroidPlugin("Android_Restore");
    }

    private void Notice()
    {
        AlvaraLogger.LogError("Unity Call Android Notice");
        AndroidPlugin("Android_Notice");
    }

    private void NoticeState()
    {
        AlvaraLogger.LogError("Unity Call Android Notice");
        AndroidPlugin("Android_NoticeState");
    }

    private void ConvertCode(string strCode)
    {
        AlvaraLogger.LogError("Unity Call Android ConvertCode");
        // The code string is forwarded unchanged as the one argument.
        AndroidPlugin("Android_ConvertCode", strCode);
    }

    private void PromoteHT()
    {
        // The "OK" line is logged whenever AndroidPlugin returns, including after a Java failure
        // it caught itself, so it does not confirm success.
        AlvaraLogger.LogError("---------------PromoteHT():");
        try
        {
            AndroidPlugin("Android_ShowRecommend");
            AlvaraLogger.LogError("OK  Android_ShowRecommend");
        }
        catch (Exception e)
        {
            AlvaraLogger.LogError("Unity Call ANDROID: " + e.Message);
        }

    }

    private void PushPlat()
    {
        // Only logs; no share request reaches native code.
        AlvaraLogger.LogError("---------------IOS_PushPlat():");
    }

    private void PopAD()
    {
        AlvaraLogger.LogError("Unity Call Android PopAD");
        AndroidPlugin("Android_PopAD");
    }

    private void BannerAD()
    {
        AlvaraLogger.LogError("Unity Call Android BannerAD");
        AndroidPlugin("Android_BannerAD");
    }

    private void CloseBannerAD()
    {
        AlvaraLogger.LogError("Unity Call Android BannerAD Close");
        AndroidPlugin("Android_CloseBannerAD");
    }

    private void GetVideoAD()
    {
        // Requests video ad information; the Java method takes no arguments from here.
        AlvaraLogger.LogError("Unity Call Android VideoAD");
        AndroidPlugin("Android_GetVideoAD");
    }

    private void PlayVideoAD(string strParam)
    {
        // strParam is forwarded even when null, since GetFunction does not check it for this case.
        AlvaraLogger.LogError("Unity Call Android PlayVideoAD");
        AndroidPlugin("Android_PlayVideoAD", strParam);
    }

    private void PopADDebug()
    {
        AlvaraLogger.LogError("Unity Call Android PopADDebug");
        // This Java name lacks the Android_ prefix the other calls use, so the Java side must
        // define a method named exactly PopADDebug.
        AndroidPlugin("PopADDebug");
    }

    private void GetMute()
    {
        AlvaraLogger.LogError("Unity Call Android GetMute");
        // Asks the native side for the mute state; nothing is returned to the caller here.
        AndroidPlugin("Android_GetMute");
    }

    private void EventStatistics(string strCmd)
    {
        AlvaraLogger.LogError("Unity Call Android EventStatistics:" + strCmd);
        // A string[] converts to object[] by array covariance, so it becomes the params array
        // itself and Java receives one string argument, the same as passing strCmd directly.
        AndroidPlugin("Android_EventStatistics", new string[] { strCmd });
    }

    private void ExitApp()
    {
        AlvaraLogger.LogError("Unity Call Android ExitApp");
        AndroidPlugin("Android_ExitApp");
    }
    //登录
    public void Login()
    {
        AlvaraLogger.LogError("Unity Call Android Login");
        // Public, so callers can invoke it directly as well as through GetFunction.
        AndroidPlugin("Android_Login");
    }
    //注销
    public void LoginOut()
    {
        AlvaraLogger.LogError("Unity Call Android LoginOut");
        AndroidPlugin("Android_LoginOut");
    }
    //分享
    public void ShareCircle(string strPath)
    {
        AlvaraLogger.LogError("Unity Call Android LoginOut");
        // Same covariance as EventStatistics: the path arrives as the single Java argument, even
        // when it is null.
        AndroidPlugin("Android_ShareCircle", new string[] { strPath });
    }
    //视频分享
    public void ShareCircleVideo(string strPath)
    {
        AlvaraLogger.LogError("Unity Call Android LoginOut");
        // Like ShareCircle, the path becomes the one Java argument, and GetFunction forwards it
        // without a null check.
        AndroidPlugin("Android_ShareCircleVideo", new string[] { strPath });
    }
    //显示成就
    private void GetShowAchievement()
    {
        AlvaraLogger.LogError("Unity Call GetShow Achievement");
        AndroidPlugin("Android_ShowAchievement");
    }
    //增量成就
    private void GetIncrementAchievement(string strParam)
    {
        AlvaraLogger.LogError("Unity Call GetIncrementAchievement()");
        // The parameter string is sent unchanged as one argument; GetFunction has already rejected
        // null.
        AndroidPlugin("Android_IncrementAchievement", strParam);
    }
    //解锁成就
    private void GetUnLockAchievement(string strParam)
    {
        AlvaraLogger.LogError("Unity Call GetUnLockAchievement");
        // Forwarded as one string argument, after the same null check in GetFunction.
        AndroidPlugin("Android_UnLockAchievement", strParam);
    }
    //显示排行榜
    private void GetLeaderboards(string strParam)
    {
        AlvaraLogger.LogError("-----Unity Call GetLeaderboards ---");
        // The leaderboard parameter passes through unchanged as the single argument.
        AndroidPlugin("Android_ShowLeaderboards", strParam);
    }
    //得分
    public void GetLeaderboardsScore(string strParam)
    {
        AlvaraLogger.LogError("-----Unity Call GetLeaderboardsScore ------");
        // Public like Login, so scores can also be committed without going through GetFunction.
        AndroidPlugin("Android_CommitScore", strParam);
    }
    //得到好友
    public void GetFriends()
    {
        AlvaraLogger.LogError("Unity Call Android LoginOut");
        // Takes no parameter and sends none to the Java method.
        AndroidPlugin("Android_GetFriends");
    }
    //添加好友
    public void AddFriends()
    {
        AlvaraLogger.LogError("Unity Call Android LoginOut");
        AndroidPlugin("Android_AddFriends");
    }

    private void Review()
    {
        AlvaraLogger.LogError("Unity Call Android Review");
        // The Java method name is Android_Reviews, plural, while the enum member is REVIEW.
        AndroidPlugin("Android_Reviews");
        
    }
}
