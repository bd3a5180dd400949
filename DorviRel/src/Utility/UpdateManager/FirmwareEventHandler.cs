/*
 * Declares the delegate signatures for update events: before, at the start of and after a device
 * firmware update, its cancellation, a download confirmation, a no-download result and a download
 * error. The pre-update and confirmation delegates return a bool, so their handlers give a
 * decision back to the caller; the others return nothing.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net;
using DSS.UpdateManagerLibrary;

namespace DorviRel.Utility.UpdateManager
{
    /// <summary>
    /// 電源ファームウェアアップデート終了後に発生するイベントに紐付けるデリゲート
    /// </summary>
    /// <param name="device">アップデート対象の接続情報</param>
    /// <param name="success">アップデート結果</param>
    public delegate void                    EndFirmwareUpdateEventHandler(FirmUpDevice device, bool success);

    /// <summary>
    /// アップデート確認ダイアログの取消時に発生するイベントに紐付けるデリゲート
    /// </summary>
    [SuppressMessage("IntelliSense", "VSTHRD200", Justification = "<保留中>")]
    public delegate void                    CancelFirmwareUpdateEventHandler(FirmUpDevice device);

    /// <summary>
    /// 電源ファームウェアアップデート開始前に発生するイベントに紐付けるデリゲート
    /// </summary>
    /// <param name="device">アップデート対象の接続情報</param>
    /// <param name="info">アップデート対象ファームウェアの情報</param>
    /// <returns>検出されたデバイスとファームウェアのチェック結果</returns>
    public delegate bool                    PreFirmwareUpdateEventHandler(FirmUpDevice device, FirmwareInformation info);

    /// <summary>
    /// Takes only the device, whereas the end event also carries a success flag.
    /// </summary>
    public delegate void                    BeginFirmwareUpdateEventHandler(FirmUpDevice device);

    /// <summary>
    /// アップデート情報の取得が完了し、ダウンロード情報の確認時に発生するイベントに紐付けるデリゲート
    /// </summary>
    /// <param name="info">ダウンロードするモジュールの情報</param>
    /// <param name="language">現在の言語設定</param>
    /// <param name="descriptionFilePath">概要記述ファイルのパス</param>
    /// <param name="styleSheetFilePath">スタイルシートのパス</param>
    /// <returns>ダウンロード・アップデート確認ダイアログに対する結果</returns>
    public delegate bool                    DownloadConfimEventHandler(ModuleInformation info, string language, string descriptionFilePath, string styleSheetFilePath);//マルチ言語化対応
    /// <summary>
    /// Takes two bool flags, isSoftware and autoCheck, and no module information.
    /// </summary>
    public delegate void                    DownloadNothingEventHandler(bool isSoftware, bool autoCheck);

    /// <summary>
    /// アプリケーションソフトウェアのダウンロード中にエラーが発生した場合に紐付けるデリゲート
    /// </summary>
    /// <param name="webExpStatus">エラーの状態</param>
    /// <param name="autoCheck">自動チェック中のエラー発生かどうか</param>
    [SuppressMessage("IntelliSense", "VSTHRD200", Justification = "<保留中>")]
    public delegate void                    DownloadErrorEventHandler(WebExceptionStatus webExpStatus, bool autoCheck);
}
