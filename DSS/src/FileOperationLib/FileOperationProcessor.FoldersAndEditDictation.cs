/*
 * Removes and creates folders and applies edits to dictation items, passing each change on to
 * listeners. RemoveFolder collects the items in the transcription tray before it unregisters a
 * custom folder. It removes the folder, then sends delete notices and replays the collected items
 * so the tray redraws them. NewFolder checks the parent type and path, creates the directory when
 * the target is online and registers the folder. The EditDictation overloads lock the root and the
 * item's management file, then call UpdateDictationInfo. That method compares each field of the
 * requested item with the stored one, records edit history and writes the changes to both the
 * audio file header and the management file.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using OptionManagement;
using DSS.UtilityLib;
using DSS.FileOperationLib.Log;
using DSS.DssFormat;
using DSS.DictationLib;
using DSS.DictationXMLLib;
using DSS.FolderLib;
using DSS.CommonGUILib;

namespace DSS.FileOperationLib
{
    internal partial class FileOperationProcessor
    {
        #region 定数
        /// <summary>
        /// Virtual folder number passed to CreateFolderReference to get the transcription tray
        /// reference. Both tray helpers below use it and do nothing when that reference is missing
        /// or disabled.
        /// </summary>
        private const uint TRANSCRIPTION_TRAY_FOLDER_NO = 118;   // 作業中ファイル格納トレイの仮想フォルダ番号
        /// <summary>
        /// Marker read from RebuildManagefile on both the management file and the item.
        /// UpdateDictationInfo replaces it with REBUILD_MANAGEFILE_SOON; it leaves any other value
        /// as it is.
        /// </summary>
        private const int REBUILD_MANAGEFILE_NEEDED     = 1;     // 管理ファイルのリビルドが必要
        private const int REBUILD_MANAGEFILE_SOON       = 9;     // 管理ファイルをまもなくリビルドする
        #endregion

        #region フォルダ削除
        /// <summary>
        /// フォルダ削除
        /// </summary>
        /// <param name="targetFolderRef">フォルダ参照情報</param>
        /// <param name="afterOptionSetting">オプション更新を実施後かどうか</param>
        /// <returns>処理結果</returns>
        internal ResultCode RemoveFolder( FolderReference targetFolderRef, bool afterOptionSetting, out CommandSpecification commandSpec )
        {
            // Assigned before any check, so the out parameter has a value on every return path,
            // including the early failures.
            commandSpec = new CommandSpecification( true, AsyncCommand.Unknown );

            // A null reference is rejected before anything else is touched, so nothing is logged
            // or changed for it.
            if( targetFolderRef == null )
            {
                Logging.Error( CLASSNAME, "RemoveFolder", ResultCode.ArgumentNull.ToString() );
                return ResultCode.ArgumentNull;
            }
            // Only custom folders can be removed here; sub-folders and every other type get
            // GenericFailure with no side effects.
            if( targetFolderRef.FolderType != FolderType.CustomFolder )
            {
                Logging.Error( CLASSNAME, "RemoveFolder", ResultCode.GenericFailure.ToString() );
                return ResultCode.GenericFailure;
            }
            Logging.Debug( CLASSNAME, "RemoveFolder", Logging.Args( Logging.Str( targetFolderRef.TargetPath ), afterOptionSetting ) );

			// オプション設定のクォータ設定を優先して削除できない場合はここで処理を抜ける
			if( ! CanDeleted( targetFolderRef ) )
			{
                Logging.Error( CLASSNAME, "RemoveFolder", "Can't Deleted" );
                // The quota check comes before the cursor change and any handler updates, so a
                // refused deletion leaves all state unchanged.
                return ResultCode.OPTQuotaDeletingFolder;
			}

			// モーダルレスになる為、ここでカーソルを待機カーソルにしておく
			Cursor saveCursor = Cursor.Current;
			// Every return after this point puts saveCursor back before it leaves, so the wait
			// cursor does not stay on after a failure.
			Cursor.Current = Cursors.WaitCursor;

			// ハンドラ設定したリンク済ファイルの編集の物理ファイルのパスを空にしておく
			bool linkedItemUpdated = false;
			// Clears the physical path of linked items under this folder. The out flag is kept so
			// a changed-item notice can be sent later.
			UpdateLinkedItemTargetPath( targetFolderRef.IDString, string.Empty, true, out linkedItemUpdated );

			// ハンドラ設定したリンク未処理ファイルの元ファイルパスを空にしておく
			bool originalLocationUpdated = false;
			// Same idea for the original location of unprocessed linked items; either flag being
			// true triggers ChangedItemNotice near the end.
			UpdateOriginalLocation( targetFolderRef.IDString, string.Empty, true, out originalLocationUpdated );

			// 履歴から参照される作業中ファイルのフォルダパスを消去しておく (割り込み書き込み可能な API を使わないと描画中に作業中ファイルが見えなくなるので)
			List<DictationReference> dictationList;
			// Collected now, while the folder and its sub-folders are still registered. The list
			// is replayed with NotifyType.Delete after the removal.
			GetDictationOfTranscriptionTray( targetFolderRef.IDString, out dictationList );

			// フォルダ情報に次の削除対象フォルダコマンドが設定されている場合は、これらも削除対象に含める。
			using( new OptionUsing() )
			{
				// Sub-folders are unregistered inside the OptionUsing scope, together with the
				// design-facade removal that follows.
				UnregistSubFolders(targetFolderRef.IDString, afterOptionSetting);
				if( ! afterOptionSetting )
				{
					// The design facade removes the folder only when this call does not follow an
					// option update. When afterOptionSetting is true this step is skipped.
					if( this.folderDesignFacade.RemoveFolder( targetFolderRef.IDString, false ) != ResultCode.SUCCESS )
					{
						// モーダルレスになる為、カーソルを戻しておく
						Cursor.Current = saveCursor;

						Logging.Error( CLASSNAME, "RemoveFolder", "RemoveCfgFdFolder" );
						return ResultCode.COMGenericError;
					}
				}
			}
			// The folder object is fetched after the facade step. It is needed for OfflinePath and
			// for RemoveManagedFolder, and a null result aborts with COMGenericError.
			Folder targetFolder = GetFolder( targetFolderRef.IDString );
			if( targetFolder == null )
			{
				// モーダルレスになる為、カーソルを戻しておく
				Cursor.Current = saveCursor;

				Logging.Error( CLASSNAME, "RemoveFolder", "Get source folder:" + Logging.Str( targetFolderRef.TargetPath ) );
				return ResultCode.COMGenericError;
			}
			// Offline copies of sub-folders are cleaned up first, then the managed folder entry
			// itself is removed.
			DeleteUnusedOfflineSubFolders( targetFolder.OfflinePath );
			RemoveManagedFolder( targetFolder );
			if( ! afterOptionSetting )
			{
				// The delete notice carries a one-element list holding only the removed folder's
				// reference.
				List<FolderReference> deletedFolderList = new List<FolderReference>();
				deletedFolderList.Add( targetFolderRef );
				SyncNotify notify = new SyncNotify();
				notify.DeleteFolderNotice( deletedFolderList );

				// A changed-item notice is sent only if one of the two handler updates above
				// reported that it changed something.
				if( linkedItemUpdated || originalLocationUpdated )
				{
					notify.ChangedItemNotice();
				}
			}

			// The access-check folder set is refreshed after every successful removal, whatever
			// afterOptionSetting is.
			UpdateAccessCheckFolder();

			// 履歴より参照して作業中ファイルのフォルダパスを再設定しておく
			NotifyTranscriptionTray( dictationList, NotifyType.Delete );

			// モーダルレスになる為、カーソルを戻しておく
			Cursor.Current = saveCursor;
			// The tray items gathered at the start have been replayed by the time this success is
			// returned.
			return ResultCode.SUCCESS;
		}
		#endregion

		#region フォルダ作成
		/// <summary>
        /// フォルダ作成
        /// </summary>
        /// <param name="parentFolderRef">親フォルダ参照情報</param>
        /// <param name="folderName">フォルダ名</param>
        /// <param name="folderPath">親フォルダ直下以外への作成対象フォルダパス</param>
        /// <param name="afterOptionSetting">オプション更新を実施後かどうか</param>
        /// <returns>処理結果</returns>
        internal ResultCode NewFolder( FolderReference parentFolderRef, string folderName, string folderPath, bool afterOptionSetting, out CommandSpecification commandSpec )
        {
            // Assigned first so the out parameter is set even when validation fails.
            commandSpec = new CommandSpecification( true, AsyncCommand.Unknown );

            string newPath = "";
            FolderType newFolderType = FolderType.Unknown;
            // All three strings must be non-null. folderPath must be non-null even when a
            // non-virtual parent makes it unused.
            if( parentFolderRef == null
             || folderName      == null
             || folderPath      == null )
            {
                Logging.Error( CLASSNAME, "NewFolder", ResultCode.ArgumentNull.ToString() );
                return ResultCode.ArgumentNull;
            }
            // An empty folder name is refused. Whitespace-only names are not caught here and reach
            // Path.Combine and the later checks.
            if( string.Empty == folderName )
            {
                Logging.Error( CLASSNAME, "NewFolder", ResultCode.GenericFailure.ToString() );
                return ResultCode.GenericFailure;
            }
            Logging.Debug( CLASSNAME, "NewFolder", Logging.Args( Logging.Str( parentFolderRef.TargetPath ), folderName, folderPath, afterOptionSetting ) );
			// A virtual parent means a custom folder at an arbitrary location, so folderPath is
			// required and the name is appended to it.
			if( IsVirtualFolder( parentFolderRef.FolderType ) )
			{
				if( string.Empty == folderPath )
				{
					Logging.Error( CLASSNAME, "NewFolder", ResultCode.GenericFailure.ToString() );
					return ResultCode.GenericFailure;
				}

				try
				{
					// For example folderPath "D:\Work" and folderName "Jobs" give "D:\Work\Jobs".
					// Invalid path characters make Path.Combine throw, which is reported as
					// NewFolderOSFailure.
					newPath = Path.Combine(folderPath, folderName);
				}
				catch(Exception ex)
				{
					const string MESSAGE = "Path.Combine";
					Logging.Error(CLASSNAME, "NewFolder", MESSAGE, ex);
					return ResultCode.NewFolderOSFailure;
				}
				newFolderType = FolderType.CustomFolder;
				// Whether the parent's type accepts custom folders is decided by the design
				// facade, not by this class.
				if( ! this.folderDesignFacade.IsEnableCustomFolder( parentFolderRef.FolderType ) )
				{
					Logging.Error( CLASSNAME, "NewFolder", ResultCode.GenericFailure.ToString() );
					return ResultCode.GenericFailure;
				}
			}
			else
			{
				try
				{
					// For a real parent the new folder goes directly under the parent's IDString,
					// and folderPath is ignored.
					newPath = Path.Combine( parentFolderRef.IDString, folderName );
				}
				catch(Exception ex)
				{
					const string MESSAGE = "Path.Combine";
					Logging.Error(CLASSNAME, "NewFolder", MESSAGE, ex);
					return ResultCode.NewFolderOSFailure;
				}
				newFolderType = FolderType.SubFolder;
				// Same gate for sub-folders: the facade decides whether this parent type may have
				// children.
				if( ! this.folderDesignFacade.IsEnableSubFolder( parentFolderRef.FolderType ) )
				{
					Logging.Error( CLASSNAME, "NewFolder", ResultCode.GenericFailure.ToString() );
					return ResultCode.GenericFailure;
				}
			}
			// Checks the combined path against every registered folder, so registering the same
			// path twice yields NewFolderObjectExist.
			if( NameAndPathCheck.IsExsitsSubFolder(newPath, GetFolders(), myOptionmanager) )
			{
				Logging.Error( CLASSNAME, "NewFolder", ResultCode.NewFolderObjectExist.ToString() );
				return ResultCode.NewFolderObjectExist;
			}
			// Custom folders may not be placed inside a management folder. This case reuses the
			// duplicate result code.
			if( newFolderType == FolderType.CustomFolder && IsContainedInManagementFolder( folderPath ) )
			{
				Logging.Error( CLASSNAME, "NewFolder", ResultCode.NewFolderObjectExist.ToString() );
				return ResultCode.NewFolderObjectExist;
			}
			// The directory is created only when the location is online. An offline path is still
			// registered below without a physical folder.
			if( FolderAccessChecker.GetInstance().IsOnline( newPath ) )
			{
				try
				{
					Directory.CreateDirectory( newPath );
				}
				catch(Exception ex)
				{
					const string MESSAGE = "Directory.CreateDirectory";
					Logging.Error(CLASSNAME, "NewFolder", MESSAGE, ex);
					// A creation failure stops the call before registration, so no folder entry
					// exists for a directory that could not be made.
					return ResultCode.NewFolderCreateFailure;
				}
			}

			// The third boolean is the inverse of afterOptionSetting; its result decides whether
			// any notices below are sent.
			ResultCode retNewFolder = RegisterNewFolder( parentFolderRef, newFolderType, folderName, newPath, !afterOptionSetting, true );
			if (retNewFolder == ResultCode.SUCCESS)
			{
				// The access-check folder list is refreshed only after a successful registration.
				UpdateAccessCheckFolder();

				if (!afterOptionSetting)
				{
					// An add notice goes out only when this call is not part of an option update,
					// matching RemoveFolder.
					SyncNotify notify = new SyncNotify();
					notify.AddFolderNotice();
				}
				// If the new folder's base entry has uiEnabled set, the tray items under it are
				// gathered and re-announced with NotifyType.Add.
				FolderManageInfo folder = this.folderDesignFacade.GetBaseFolder( newPath, true );
				if( folder != null && folder.Folder != null && folder.Folder.uiEnabled != 0 )
				{
					// 履歴から参照して作業中ファイルのフォルダパスを再設定しておく
					List<DictationReference> dictationList;
					GetDictationOfTranscriptionTray( newPath, out dictationList );
					NotifyTranscriptionTray( dictationList, NotifyType.Add );
				}
			}
			// The registration result is returned as is; the notification steps above do not
			// change it.
			return retNewFolder;
        }
        #endregion

        #region 音声認識関連の作業中ファイル通知
        /// <summary>
        /// 音声認識関連の作業中ファイル通知準備 (履歴から参照しているフォルダパスを退避しておく)
        /// </summary>
        /// <param name="folderPath">対象フォルダ格納パス</param>
        /// <param name="dictationList">対象作業中ファイルリスト</param>
        /// <returns>ResultCode</returns>
        private ResultCode
        GetDictationOfTranscriptionTray( string folderPath, out List<DictationReference> dictationList )
        {
            // 前提条件をチェック
            dictationList = new List<DictationReference>( );
            // dictationList is assigned before this check, so callers always get a non-null list
            // even on the ArgumentNull return.
            if ( string.IsNullOrEmpty( folderPath ) )
            {
                return ResultCode.ArgumentNull;
            }
            // Outside the transcription module the list stays empty and the call reports success,
            // so later replay calls do nothing.
            if ( ( myModuleType != ModuleType.TranscriptionModule ) )
            {
                return ResultCode.SUCCESS;
            }
            FolderReference trayRef = null;
            // A missing or disabled tray also leaves an empty list with SUCCESS; only the
            // empty-path case is reported as a failure.
            CreateFolderReference( out trayRef, TRANSCRIPTION_TRAY_FOLDER_NO );
            if ( ( trayRef == null ) || ( !trayRef.Enabled.Enabled ) )
            {
                return ResultCode.SUCCESS;
            }
            Folder targetFolder = GetFolder( folderPath );
            // Items are collected only when the folder at this path feeds the transcription tray.
            if ( !IsTranscriptionTrayFolder( targetFolder ) )
            {
                return ResultCode.SUCCESS;
            }
            
            // 対象フォルダが作業中ファイル格納フォルダと判ったら、作業中ファイルの退避準備をしておく
            GetDictationInContainedUnderTargetFolder( targetFolder.TargetPath, out dictationList );
            return ResultCode.SUCCESS;
        }

        /// <summary>
        /// 音声認識関連の作業中ファイル通知
        /// </summary>
        /// <param name="dictationList">対象作業中ファイルリスト</param>
        /// <param name="type">通知種別 (追加/削除/移動)</param>
        /// <returns>ResultCode</returns>
        private ResultCode
        NotifyTranscriptionTray( List<DictationReference> dictationList, NotifyType type )
        {
            // 前提条件をチェック
            if ( dictationList == null )
            {
                // NotifyTranscriptionTray needs a list; the empty list from
                // GetDictationOfTranscriptionTray passes this check and returns at the next one.
                return ResultCode.ArgumentNull;
            }
            if ( dictationList.Count == 0 )
            {
                // No items means nothing to announce, which is the usual result outside the
                // transcription module.
                return ResultCode.SUCCESS;
            }
            if ( ( myModuleType != ModuleType.TranscriptionModule ) )
            {
                return ResultCode.SUCCESS;
            }
            FolderReference trayRef = null;
            CreateFolderReference( out trayRef, TRANSCRIPTION_TRAY_FOLDER_NO );
            if ( ( trayRef == null ) || ( !trayRef.Enabled.Enabled ) )
            {
                // Unlike the gathering method, a missing or disabled tray here is reported as
                // SDBNoObject.
                return ResultCode.SDBNoObject;
            }

            // 作業中ファイルの通知メッセージを作成する
            List<ItemStatusChangedEventArgs> list = new List<ItemStatusChangedEventArgs>();
            // A single event argument covers all items. It names the tray as the target folder and
            // carries an empty document list.
            ItemStatusChangedEventArgs butter = new ItemStatusChangedEventArgs();
            butter.targetFolder = trayRef;
            butter.dictationList = dictationList;
            butter.documentList = new List<DocumentReference>();
            list.Add( butter );

            // 作業中ファイルを通知する (トレイへは取得したパスで表示)
            NotifyInvoke(type, list);
            return ResultCode.SUCCESS;
        }
        #endregion

        #region サブフォルダコマンド設定変更処理
        /// <summary>
        /// サブフォルダコマンド設定の変更はハンドラを設定して実施する
        /// </summary>
        /// <param name="request">サブフォルダコマンド要求</param>
        /// <returns>処理結果</returns>
        internal ResultCode SubFolderCommandFromOption(SubFolderCommandRequest request)
        {
            if (request == null)
            {
                // A null request is refused and the stored request is left unchanged.
                return ResultCode.ArgumentNull;
            }
            // A copy of the request is stored in a field and is not applied here. Later
            // watcher-driven processing reads it.
            this.subFolderRequest = new SubFolderCommandRequest(request);

            // SyncとAsyncを別けない処理としているため、コマンド仕様は設定しない。
            // この処理中により発生する FileSystemWatcher からの通知で asyncが設定される

            return ResultCode.SUCCESS;
        }
        #endregion

        #region 作業中ファイル編集処理(メイン)
        // 別スレッドで実行される為、パブリックでもよさそうだが、Workingthread.Invoke()対応する等で対象外とする
        internal ResultCode EditDictation( DictationReference targetDictationRef, bool fromEditJobData, out CommandSpecification commandSpec )
        {
            // Assigned first so the out parameter is set on every path, including the argument
            // failure.
            commandSpec = new CommandSpecification( true, AsyncCommand.Unknown );
            if( ( targetDictationRef == null ) || ( targetDictationRef.IDString == null ) )
            {
                Logging.Error( CLASSNAME, "EditDictation", ResultCode.ArgumentNull.ToString( ) );
                return ResultCode.ArgumentNull;
            }
            // Holds the stored state of the item, looked up by path. targetDictationRef holds the
            // requested values.
            DictationReference destDictationRef = null;
            Logging.Debug( CLASSNAME, "EditDictation", Logging.Args( targetDictationRef.FileName ) );
            ResultCode ret = ResultCode.SUCCESS;
            DssHeaderResult retDssHeader = DssHeaderResult.NO_ERROR;
            bool moveOfFinished = false;
            bool changeAuthorID = false;
            // The lookup, header access and management file update all run under PCFolderRootSync,
            // so they do not interleave with other users of this lock.
            lock( PCFolderRootSync )
            {
                GetDictationReferenceFromPath( targetDictationRef.IDString, out destDictationRef );

                // Header exceptions are turned off for the whole update, so failures come back as
                // DssHeaderResult values. The previous setting is restored in the finally block.
                bool throwFlag = DssHeaderControl.EnableThrowException;
                DssHeaderControl.EnableThrowException = false;
                try
                {
                    // An offline network folder or a missing audio file yields NotFoundUpdateFile,
                    // and the management file is not opened.
                    if( ( Folder.IsNetworkFolder( targetDictationRef.FolderPath ) && !Folder.IsOnline( targetDictationRef.FolderPath, true ) ) || !File.Exists( targetDictationRef.FilePath ) )
                    {
                        ret = ResultCode.NotFoundUpdateFile;
                    }
                    else
                    {
                        // The management file is locked for the load-and-update pair and unlocked
                        // in the finally block even if the update throws.
                        DictationXML manageFile = new DictationXML( targetDictationRef.IDString );
                        manageFile.Lock();
                        try
                        {
                            // Reloads the stored data before the update so any field it does not
                            // touch keeps its current saved value.
                            manageFile.LoadFromManageFile();        // 更新前に最新の情報を取得しておく(デフォルト引数対応)
                            // If the path lookup found nothing, destDictationRef is null and this
                            // returns ArgumentNull with the header result still NO_ERROR.
                            ret = UpdateDictationInfo( targetDictationRef, destDictationRef, manageFile, out moveOfFinished, out changeAuthorID, fromEditJobData, out retDssHeader );
                        }
                        finally
                        {
                            manageFile.Unlock();                    // ロック解除
                        }
                    }
                }
                finally
                {
                    DssHeaderControl.EnableThrowException = throwFlag;
                }
            }
            // A changed-item notice is sent on both paths; only the failure path goes on to map
            // header results.
            if( ( ResultCode.SUCCESS == ret ) && ( DssHeaderResult.NO_ERROR == retDssHeader ) && ( destDictationRef != null ) )
            {
                // 正常終了のときは編集後の情報を通知する
                SyncNotify notify = new SyncNotify();
                notify.ChangedItemNotice();
            }
            else
            {
                // 異常終了時でもFR/TWの情報が編集されていることがある為、編集後の情報を通知しておく
                SyncNotify notify = new SyncNotify();
                notify.ChangedItemNotice();

                // Only the header result is remapped. With NO_ERROR, ret keeps its own value, for
                // example NotFoundUpdateFile or ArgumentNull.
                switch( retDssHeader )
                {
                    case DssHeaderResult.NO_ERROR      :   // SUCCESS    = 0
                        break;
                    case DssHeaderResult.WRITE_WARNING :   // ERR_WARNING= 9
                    case DssHeaderResult.ALLREADY_LOCK :   // ERR_NOCHANGE=10
                        // Write warning and already-locked become CannotUpdateFile; any other
                        // header error becomes ExceptionError.
                        ret = ResultCode.CannotUpdateFile;
                        break;
                    default:
                        ret = ResultCode.ExceptionError;
                        break;
                }
            }
            return ret;
        }

        // 別スレッドで実行される場合があるため、staticで呼び出す場合は注意する
        internal ResultCode UpdateDictationInfo( WorkItemProperties targetItem, WorkItemProperties destItem, DictationXML manageFile, out bool moveOfFinished, out bool changeAuthorID, bool fromEditJobData, out DssHeaderResult retHeader )
        {
            // The out values are set before validation so callers can read them after any return.
            retHeader = DssHeaderResult.NO_ERROR;
            moveOfFinished  = false;
            changeAuthorID  = false;
            // All three objects are required, and nothing is changed when one is missing.
            if ( ( targetItem == null )
            ||   ( destItem == null )
            ||   ( manageFile == null ) )
            {
                Logging.Error( CLASSNAME, "UpdateDictationInfo", ResultCode.ArgumentNull.ToString( ) );
                return ResultCode.ArgumentNull;
            }

            // headerAccess starts true only when a header exists and reports no error. headerFixed
            // records that at least one header field was staged.
            bool headerControl      = false;    // ヘッダを制御する(使用する)のか?
            bool headerAccess       = false;    // ヘッダにアクセスできたか? (エラーが起きてきないか?)
            bool headerFixed        = false;    // ヘッダ確定のための更新フラグ(useHeader==trueのとき)

            // fragOfLock means an unlock (and later a lock) is being applied. fragOfNotChanged
            // means a lock is requested and deferred until the other fields are written.
            bool fragOfLock         = false;    // ロック状態でファイル属性が変更されているか
            bool fragOfNotChanged   = false;    // ロック状態で情報が変更されたか
            bool fragOfPriorityLevel = false;   // 優先度が変更されたか
            bool fragOfStatus       = false;    // ステータスが変更されたか

            // Ensures the queue exists, since every changed field below enqueues a history entry
            // into it.
            if ( destItem.EditHistory == null )
            {
                destItem.EditHistory = new Queue<EditJobHistory>( );
            }

            //--------------
            // ヘッダを制御する
            //--------------
            DateTime editDate = DateTime.Now;
            // GetHeaderControl may return null. The using block still compiles, and headerControl
            // records whether a header object is present.
            using ( DssHeaderControl destHeader = DssHeaderControl.GetHeaderControl( destItem.FilePath, false ) )
            {
                headerControl = (destHeader != null);

                DssHeaderInfo headerInfo;
                headerInfo = new DssHeaderInfo( );

                if ( headerControl )
                {
                    if ( destHeader.HasHeader )
                    {
                        // リプレースできる方はDSSTPまでと思われる。
                        // ライセンスタイプ(=DSSTP)を退避しておく
                        headerInfo.LicenseID = destHeader.LicenseID;
                        // headerAccess depends on the header having no pending error, not only on
                        // the header existing.
                        if ( ( DssHeaderResult )destHeader.LastError == DssHeaderResult.NO_ERROR )
                        {
                            headerAccess = true;
                        }
                    }
                }

                //----------------
                // 1.Lock/Unlock : ロック状態はAttributeFlagに設定し格納できるようにしておく
                //----------------
                if ( destItem.IsLocked != targetItem.IsLocked )
                {
                    // 履歴情報を追加
                    EditJobHistory history = CreateJobHistory( editDate, EditJobHistory.HistoryKind.Edit, EditJobHistory.JobKind.Lock, null, null );
                    // Each step enqueues into destItem.EditHistory and then assigns that same
                    // queue to manageFile.EditHistory, so the saved history includes every entry
                    // so far.
                    destItem.EditHistory.Enqueue( history );
                    manageFile.EditHistory = destItem.EditHistory;
                    // Unlocking is applied at once. Locking is held back through fragOfNotChanged
                    // so the remaining fields can still be written before the item becomes locked.
                    if ( targetItem.IsLocked == false )
                    {
                        destItem.IsLocked = targetItem.IsLocked;
                        if ( headerControl && destHeader.HasHeader )
                        {
                            headerInfo.AttributeFlag = destHeader.AttributeFlag;
                        }
                        // headerInfo is first seeded with the header's current attribute flags,
                        // and the helper then applies the new lock state to it.
                        UpdateDictationLockStatus( destItem, headerAccess, ref headerInfo, /*action*/true, manageFile );
                        if ( headerAccess )
                        {
                            headerFixed = true;
                        }
                        fragOfLock = true;      // コンフィグファイル属性が変更された
                    }
                    else
                    {
                        // ロック状態であったら、ファイル属性以外の情報はロック中の情報のみ編集可とする
                        fragOfNotChanged = true;
                    }
                }

                //----------------
                // 2.PriorityLevel
                //----------------
                if ( destItem.PriorityLevel != targetItem.PriorityLevel )
                {
                    // 履歴情報を追加
                    EditJobHistory history = CreateJobHistory( editDate, EditJobHistory.HistoryKind.Edit, EditJobHistory.JobKind.PriorityLevel, destItem.PriorityLevel, targetItem.PriorityLevel );
                    // History stores the old and new priority level before destItem is overwritten
                    // on the next line.
                    destItem.EditHistory.Enqueue( history );
                    manageFile.EditHistory = destItem.EditHistory;

                    destItem.PriorityLevel = targetItem.PriorityLevel;
                    if ( headerControl && destHeader.HasHeader )
                    {
                        headerInfo.PriorityLevel = destHeader.PriorityLevel;
                    }
                    // The current header value is copied into headerInfo first, so fields that are
                    // not edited are written back unchanged.
                    UpdateDictationPriorityLevel( destItem, headerAccess, ref headerInfo, /*action*/true, manageFile );
                    if ( headerAccess )
                    {
                        headerFixed = true;
                    }
                    fragOfPriorityLevel = true;
                }

                //----------------
                // 3.Author       : 適用時にヘッダの著者情報に利用するかを考慮し適用する
                //----------------
                if ( ( destItem.AuthorID == null ) || ( destItem.AuthorID.CompareTo( targetItem.AuthorID ) != 0 ) )
                {
                    // 履歴情報を追加
                    EditJobHistory history = CreateJobHistory( editDate, EditJobHistory.HistoryKind.Edit, EditJobHistory.JobKind.Author, destItem.AuthorID, targetItem.AuthorID );
                    // A null stored author always counts as a change. A null requested author
                    // against a non-null stored one also differs, because string.CompareTo(null)
                    // is positive.
                    destItem.EditHistory.Enqueue( history );
                    manageFile.EditHistory = destItem.EditHistory;

                    destItem.AuthorID = targetItem.AuthorID;
                    if ( headerControl && destHeader.HasHeader )
                    {
                        headerInfo.AuthorID = destHeader.AuthorID;
                    }
                    UpdateDictationAuthorID( destItem, headerAccess, ref headerInfo, /*action*/true, manageFile );
                    if ( headerAccess )
                    {
                        headerFixed = true;
                    }
                    // changeAuthorID reaches the caller through the out parameter and is cleared
                    // later if the header write fails.
                    changeAuthorID = true;
                }

                //---------------------
                // 履歴情報の処理(Process&Status)
                //---------------------
                if ( ( destItem.DictationProcess != targetItem.DictationProcess ) || ( destItem.DictationStatus != targetItem.DictationStatus ) )
                {
                    // Builds readable history values: a SpeechRecognition item in Finished status
                    // is written as "Voice recognition/Finished", a Transcription item as
                    // "Transcription/Finished".
                    string destString = "";
                    string targetString = "";
                    // DictationStatus の "Process" と "SpeechRecognition" の表記を除去
                    if ( destItem.DictationProcess == DictationProcess.SpeechRecognition )
                    {
                        destString = "Voice recognition/" + destItem.DictationStatus.ToString();
                    }
                    else
                    {
                        destString = destItem.DictationProcess.ToString() + "/" + destItem.DictationStatus.ToString();
                    }
                    if( targetItem.DictationProcess == DictationProcess.SpeechRecognition )
                    {
                        targetString = "Voice recognition/" + targetItem.DictationStatus.ToString();
                    }
                    else
                    {
                        targetString = targetItem.DictationProcess.ToString() + "/" + targetItem.DictationStatus.ToString();
                    }
                    EditJobHistory history = CreateJobHistory( editDate, EditJobHistory.HistoryKind.Edit, EditJobHistory.JobKind.Status, destString, targetString);
                    destItem.EditHistory.Enqueue( history );
                    manageFile.EditHistory = destItem.EditHistory;
                }
                // [MFD-Cloud Problem Report No.176]
                if ( ( destItem.DictationProcess != targetItem.DictationProcess ) || ( targetItem.DictationProcess != DictationProcess.Undefined ) )
                {
                    // [MFD-Cloud Problem Report No.159] 音声認識キャンセル時はリビルドしないように修正
                    if ( manageFile.RebuildManagefile == REBUILD_MANAGEFILE_NEEDED )
                    {
                        // Runs whenever the process changes or the requested process is not
                        // Undefined, so a pending rebuild is moved to the "soon" value on both
                        // copies.
                        manageFile.RebuildManagefile = REBUILD_MANAGEFILE_SOON;
                    }
                    // [MFD-Cloud Problem Report No.176]
                    if ( destItem.RebuildManagefile == REBUILD_MANAGEFILE_NEEDED )
                    {
                        destItem.RebuildManagefile = REBUILD_MANAGEFILE_SOON;
                    }
                }
                // Process / Status
                if ( ( destItem.DictationProcess != targetItem.DictationProcess ) || ( destItem.DictationStatus != targetItem.DictationStatus ) )
                {
                    // Process and status are copied together even if only one of them differs.
                    destItem.DictationProcess = targetItem.DictationProcess;
                    destItem.DictationStatus = targetItem.DictationStatus;
                    if ( headerControl && destHeader.HasHeader )
                    {
                        headerInfo.ProcessWord = destHeader.ProcessWord;
                        headerInfo.StatusWord = destHeader.StatusWord;
                    }
                    UpdateDictationProcessStatus( destItem, headerAccess, ref headerInfo, /*action*/true, manageFile );
                    if ( headerAccess )
                    {
                        headerFixed = true;
                    }
                    fragOfStatus = true;
                }

                // [MFD-Cloud Problem Report No.176]
                // Edited Date、Typist、Transcription Completed Dateの全クリアは未実装のため DPは変更しない
                // Jobを開いて編集して保存した場合は、Edited Dateのみ更新する
                if ( (fragOfStatus == true) && (destItem.DictationStatus == DictationStatus.Finished) )
                {
                    // Dates are filled only when the status changed in this call and the result is
                    // Finished. Dates already set are never overwritten.
                    DateTime now = DateTime.Now;
                    if ( destItem.DictationProcess == DictationProcess.Undefined )
                    {
                        // For an Undefined process with no created date, both created and
                        // completed dates become now; otherwise only a missing completed date is
                        // filled.
                        if ( destItem.CreatedDate == DateTime.MinValue )
                        {
                            destItem.CreatedDate = now;
                            destItem.CompletedDate = now;
                            manageFile.CreatedDate = now; // [MFD-Cloud Problem Report No.177]
                            manageFile.CompletedDate = now;
                        }
                        else if ( destItem.CompletedDate == DateTime.MinValue )
                        {
                            destItem.CompletedDate = now;
                            manageFile.CompletedDate = now; // [MFD-Cloud Problem Report No.177]
                        }
                    }
                    else if ( ( destItem.DictationProcess == DictationProcess.Transcription )
                         ||        ( destItem.DictationProcess == DictationProcess.SpeechRecognition ) )
                    {
                        // For Transcription or SpeechRecognition, missing start and completion
                        // dates are set to the same moment.
                        if( destItem.TranscriptionStartedDate == DateTime.MinValue )
                        {
                            destItem.TranscriptionStartedDate = now;
                            manageFile.TranscriptionStartedDate = now;
                        }
                        if ( destItem.TranscriptionCompletedDate == DateTime.MinValue )
                        {
                            destItem.TranscriptionCompletedDate = now;
                            manageFile.TranscriptionCompletedDate = now;
                            if (string.IsNullOrEmpty(destItem.TypistID))
                            {
                                // When completing with no typist recorded, the local machine and
                                // user are recorded as the transcriptionist on both copies.
                                UserInfo targetTypist = new UserInfo( AppEnvironment.GetMachineName(), AppEnvironment.GetUserName() );
                                destItem.Transcriptionist = targetTypist;
                                destItem.TypistID = targetTypist.UserName;
                                manageFile.Transcriptionist = targetTypist;
                                manageFile.TypistID = targetTypist.UserName;
                            }
                        }
                    }
                }

                //-------------------------
                // トランスクリプション完了時の音声ファイル移動
                //-------------------------
                if ( ( destItem.DictationStatus == DictationStatus.Finished )
                &&   ( destItem.DictationProcess == DictationProcess.Transcription ) )
                {
                    // Set from the resulting state, not from a change. An item already Finished in
                    // Transcription requests the move again on every edit unless a header write
                    // fails below.
                    moveOfFinished = true;
                }

                //---------------------
                // 4.ファイルの属性変更
                //---------------------
                if ( headerAccess && headerFixed )
                {
                    // ファイル属性の更新のみ
                    bool attribute_wasWritable = false;
                    // Read-only is cleared only when an unlock is applied; the original attributes
                    // are put back after the header write.
                    FileAttributes fa = File.GetAttributes( destItem.FilePath );
                    if( ( fragOfLock == true ) && ( ( fa & FileAttributes.ReadOnly ) != 0 ) )
                    {
                        // ReadOnlyを解除する
                        FileAttributes fa2 = fa & ( ~FileAttributes.ReadOnly );
                        File.SetAttributes( destItem.FilePath, fa2 );
                        attribute_wasWritable = true;
                    }

                    // Writes only the header fields whose flags are set.
                    retHeader = SetUpdatedHeaderInfoToHeaderControl( destHeader, headerInfo, fragOfLock, fragOfPriorityLevel, changeAuthorID, fragOfStatus );

                    if( attribute_wasWritable == true )
                    {
                        File.SetAttributes( destItem.FilePath, fa );
                    }

                    // ヘッダアクセスエラーの場合は、固有情報の書き換えは実施しない。
                    if ( retHeader != DssHeaderResult.NO_ERROR )
                    {
                        // 失敗したら、Movingを設定しない(Statusの更新が失敗したら、Movingが先行して設定され
                        // ライブラリで移動されるのでエラーになってしまうため。
                        moveOfFinished = false;
                        // ライセンスタイプはTPかDP系のはずなので更新しない。(今の処理ならば叩かれないけれど)
                        changeAuthorID = false;
                    }
                    else
                    {
                        // 管理ファイルはできるなら更新する。
                        manageFile.ValidateDictationXML( "UpdateDictationInfo -1" );
                        // After a failed header write, moveOfFinished and changeAuthorID are
                        // cleared and nothing is saved. The management file is saved only after a
                        // successful header write.
                        manageFile.Save( destItem );
                    }
                }
                else
                {
                    // [MFD-Cloud Problem Report No.51]ロック状態でDictation情報が更新できないので排除
                    if ( ( fragOfLock == false ) && ( destItem.IsLocked == true ) )
                    {
                        // Without a header write, an item that stays locked is refused with
                        // ALLREADY_LOCK, which EditDictation turns into CannotUpdateFile.
                        retHeader = DssHeaderResult.ALLREADY_LOCK;
                    }
                    else
                    {
                        // 管理ファイルはできるなら更新する。
                        manageFile.ValidateDictationXML( "UpdateDictationInfo -2" );
                        // Unlocked items, or items being locked in this call, still get their
                        // management file saved when the header could not be used.
                        manageFile.Save( destItem );
                    }
                }

                //-------------------------
                // 5.オプション項目(additionalinfo)
                //-------------------------
                // 6.Notes項目(additionalinfo)
                // 7.PriorityStatus項目(additionalinfo)
                if ( ( retHeader == DssHeaderResult.NO_ERROR ) )
                {
                    // The optional-field section runs only when the basic fields finished without
                    // a header error.
                    DssOptionalInfo retOptional;
                    retOptional = new DssOptionalInfo( );

                    // Header access is decided again here: optional fields go to the header only
                    // when a header exists and its saved license is DP_Enterprise.
                    headerAccess = false;
                    headerFixed = false;
                    if ( headerControl && ( headerInfo.LicenseID == DssLicenseID.DP_Enterprise )
                    && destHeader.HasHeader )
                    {
                        headerAccess = true;
                    }

                    //--------------
                    // 7.PriorityStatus項目
                    //--------------
                    bool fragOfPriorityStatus = !( destItem.PriorityStatus == targetItem.PriorityStatus );
                    // History stores the old and new values as integers, not as enum names.
                    if ( fragOfPriorityStatus )
                    {
                        // 履歴情報を追加
                        EditJobHistory history = CreateJobHistory( editDate, EditJobHistory.HistoryKind.Edit, EditJobHistory.JobKind.PriorityStatus, ( int )destItem.PriorityStatus, ( int )targetItem.PriorityStatus );
                        destItem.EditHistory.Enqueue( history );
                        manageFile.EditHistory = destItem.EditHistory;

                        destItem.PriorityStatus = targetItem.PriorityStatus;
                        if ( headerControl && destHeader.HasHeader )
                        {
                            retOptional.PriorityStatus = destHeader.PriorityStatus;
                        }
                        // Same pattern as the basic fields: seed from the header, apply the new
                        // value, mark headerFixed if the header will be written.
                        UpdateDictationPriorityStatus( destItem, headerAccess, ref retOptional, /*action*/true, manageFile );
                        if ( headerAccess )
                        {
                            headerFixed = true;
                        }
                    }
                    //--------------
                    // WorkTypeID
                    //--------------
                    bool fragOfWorkType = !( destItem.WorkTypeID.CompareTo( targetItem.WorkTypeID ) == 0 );
                    // An ordinal-style string comparison; any difference, including case, records
                    // a work type change.
                    if ( fragOfWorkType )
                    {
                        // 履歴情報を追加
                        EditJobHistory history = CreateJobHistory( editDate, EditJobHistory.HistoryKind.Edit, EditJobHistory.JobKind.WorkType, destItem.WorkTypeID, targetItem.WorkTypeID );
                        destItem.EditHistory.Enqueue( history );
                        manageFile.EditHistory = destItem.EditHistory;

                        destItem.WorkTypeID = targetItem.WorkTypeID;
                        if ( headerControl && destHeader.HasHeader )
                        {
                            retOptional.WorkTypeID = destHeader.WorkTypeID;
                        }
                        UpdateDictationWorkTypeID( destItem, headerAccess, ref retOptional, /*action*/true, manageFile );
                        if ( headerAccess )
                        {
                            headerFixed = true;
                        }
                    }
                    //--------------
                    // 4.OptionItem
                    //--------------
                    bool fragOfOption;
                    // The helper decides whether any option item differs; the per-slot loop below
                    // runs only when it does.
                    fragOfOption = FileOperationUtilities.IsOptionItemChanged( destItem.OptionItemData, targetItem.OptionItemData );
                    if ( fragOfOption == true )
                    {
                        try
                        {
                            // Both arrays have CONNECT_PROMPT slots. A queue with more items makes
                            // CopyTo throw, and the catch below logs it before the data is still
                            // applied.
                            DssOptionItem[] origItems = new DssOptionItem[CONNECT_PROMPT];
                            DssOptionItem[] newItems = new DssOptionItem[CONNECT_PROMPT];

                            if ( destItem.OptionItemData != null )
                            {
                                destItem.OptionItemData.CopyTo( origItems, 0 ); // 対象=変更前
                            }

                            if ( targetItem.OptionItemData != null )
                            {
                                targetItem.OptionItemData.CopyTo( newItems, 0 ); // 変更項目=変更後
                            }

                            int i = 0;
                            for ( i = 0; i < origItems.Length; i++ )
                            {
                                // Slots where both old and new ids are empty are skipped for
                                // history, but still reach the work-type update at the end of the
                                // loop.
                                if ( !( string.IsNullOrEmpty( origItems[i].Id ) && string.IsNullOrEmpty( newItems[i].Id ) ) )
                                {
                                    if ( origItems[i].Id != newItems[i].Id )
                                    {
                                        // EditJobDataからならば最終通知での入力値として履歴に設定(編集というより入力扱い)
                                        if (!fragOfWorkType)
                                        {
                                            // With the work type unchanged, only slots whose id
                                            // changed update the last-input values, using false
                                            // for the fourth argument.
                                            UpdateLastInputOptionItem( targetItem.WorkTypeID, newItems[i].Name, newItems[i].Id, false, fromEditJobData );
                                        }

                                        // 履歴情報を追加
                                        EditJobHistory history;
                                        history = CreateJobHistory( editDate, EditJobHistory.HistoryKind.Edit, EditJobHistory.JobKind.OptionItem, origItems[i], newItems[i] );
                                        // Records the slot number starting from 1, so the item at
                                        // array index 0 is stored as "1".
                                        history.AdditionalValue = string.Format( "{0}", i + 1 ); // CONNECT_PROMPT 対応
                                        destItem.EditHistory.Enqueue( history );
                                        manageFile.EditHistory = destItem.EditHistory;
                                    }
                                }


                                // ワークタイプ変更時は、最終入力値を保持しておく項目を更新する
                                if ( fragOfWorkType )
                                {
                                    // With a changed work type, every slot updates the last-input
                                    // values under the new work type, using true for the fourth
                                    // argument.
                                    UpdateLastInputOptionItem( targetItem.WorkTypeID, newItems[i].Name, newItems[i].Id, true, fromEditJobData );
                                }
                            }

                        }
                        catch( Exception ex )
                        {
                            Logging.Error( CLASSNAME, "UpdateDictationInfo", ex.ToString( ) );
                        }

                        if ( targetItem.OptionItemData != null )
                        {
                            // A new queue is made so later edits to the requested item's queue do
                            // not reach the stored item.
                            destItem.OptionItemData = new Queue<DssOptionItem>( targetItem.OptionItemData );
                        }
                        else
                        {
                            destItem.OptionItemData = null;
                        }
                        if ( headerControl && destHeader.HasHeader )
                        {
                            retOptional.OptionItems = destHeader.OptionItems;
                        }
                        // The option items are staged like the other optional fields; the header
                        // is written once, below.
                        UpdateDictationOptionItem( destItem, headerAccess, ref retOptional, /*action*/true, manageFile );
                        if ( headerAccess )
                        {
                            headerFixed = true;
                        }
                    }
                    //--------------
                    // 8.Notes
                    //--------------
                    bool fragOfNotes = !( destItem.Notes.CompareTo( targetItem.Notes ) == 0 );
                    if ( fragOfNotes )
                    {
                        // 履歴情報を追加
                        EditJobHistory history = CreateJobHistory( editDate, EditJobHistory.HistoryKind.Edit, EditJobHistory.JobKind.Notes, null, null );
                        destItem.EditHistory.Enqueue( history );
                        manageFile.EditHistory = destItem.EditHistory;

                        destItem.Notes = targetItem.Notes;
                        if ( headerControl && destHeader.HasHeader )
                        {
                            retOptional.Notes = destHeader.Notes;
                        }
                        UpdateDictationNotes( destItem, headerAccess, ref retOptional, /*action*/true, manageFile );
                        if ( headerAccess )
                        {
                            headerFixed = true;
                        }
                    }

                    //------------------
                    // ヘッダ情報の更新
                    //------------------
                    if ( headerAccess && headerFixed )
                    {
                        // One write covers all staged optional fields; the management file is
                        // saved only if that write succeeds.
                        retHeader = SetUpdatedOptionalHeaderInfoToHeaderControl( destHeader, retOptional, fragOfPriorityStatus, fragOfWorkType, fragOfOption, fragOfNotes );
                        if ( retHeader == DssHeaderResult.NO_ERROR )
                        {
                            manageFile.ValidateDictationXML( "UpdateDictationInfo -3" );
                            manageFile.Save( destItem );
                        }
                    }
                    else
                    {
                        // With no header write for optional fields, the management file is saved
                        // directly.
                        manageFile.ValidateDictationXML( "UpdateDictationInfo -4" );
                        manageFile.Save( destItem );
                    }

                    // Runs after either save path inside the optional section, so it is skipped
                    // when the basic header write failed.
                    SyncHeaderToInstructionComment(destItem);
                }
                //---------------------------------
                // ロック設定を後から反映する処理
                //---------------------------------
                if ( fragOfNotChanged && ( retHeader == DssHeaderResult.NO_ERROR ) )
                {
                    // ロックの更新
                    destItem.IsLocked = targetItem.IsLocked;
                    if ( headerControl && destHeader.HasHeader )
                    {
                        headerInfo.AttributeFlag = destHeader.AttributeFlag;
                    }
                    UpdateDictationLockStatus( destItem, headerAccess, ref headerInfo, /*action*/true, manageFile );
                    if ( headerAccess )
                    {
                        headerFixed = true;
                    }
                    // Setting fragOfLock now makes the header write below include the attribute
                    // flags.
                    fragOfLock = true;      // コンフィグファイル属性が変更された

                    if ( headerAccess && headerFixed )
                    {
                        bool attribute_wasWritable = false;
                        // ファイル属性の更新のみ
                        FileAttributes fa = File.GetAttributes( destItem.FilePath );
                        // Unlike the first write, read-only is cleared here whenever it is set,
                        // and restored after the header write.
                        if ( ( fa & FileAttributes.ReadOnly ) != 0 )
                        {
                            // ReadOnlyを解除する
                            FileAttributes fa2 = fa & ( ~FileAttributes.ReadOnly );
                            File.SetAttributes( destItem.FilePath, fa2 );
                            attribute_wasWritable = true;
                        }

                        // The earlier change flags are passed again together with the lock flag,
                        // so this write repeats any basic header fields changed in this call.
                        retHeader = SetUpdatedHeaderInfoToHeaderControl( destHeader, headerInfo, fragOfLock, fragOfPriorityLevel, changeAuthorID, fragOfStatus );
                        if ( retHeader == DssHeaderResult.NO_ERROR )
                        {
                            manageFile.ValidateDictationXML( "UpdateDictationInfo -5" );
                            manageFile.Save( destItem );
                        }

                        if( attribute_wasWritable == true )
                        {
                            // The original attributes are restored whether the write succeeded or
                            // not.
                            File.SetAttributes( destItem.FilePath, fa );
                        }
                    }
                    else
                    {
                        // Without header access the lock is stored in the management file only.
                        manageFile.ValidateDictationXML( "UpdateDictationInfo -6" );
                        manageFile.Save( destItem );
                    }
                }
            }
            // Always SUCCESS once the arguments are valid. Failures are reported only through
            // retHeader and the cleared out flags.
            return ResultCode.SUCCESS;
        }

        /// <summary>
        /// 編集履歴アイテム作成
        /// </summary>
        /// <param name="editDate">編集日</param>
        /// <param name="historyKind">編集区分</param>
        /// <param name="jobKind">編集アイテム種別</param>
        /// <param name="origValue">編集前</param>
        /// <param name="afterValue">編集後</param>
        /// <returns>編集履歴</returns>
		internal EditJobHistory CreateJobHistory( DateTime editDate, EditJobHistory.HistoryKind historyKind, EditJobHistory.JobKind jobKind, object origValue, object afterValue )
        {
            // The editor is taken from Environment machine and user names each time, and every
            // entry of one update shares the same editDate.
            return new EditJobHistory
            {
                Editor = new UserInfo( Environment.MachineName, Environment.UserName ),
                EditDate = editDate,
                Category = historyKind,
                Kind = jobKind,
                OriginalValue = origValue,
                AfterValue = afterValue
            };
        }
        #endregion

        #region 作業中ファイル編集処理
        /// <summary>
        /// 作業中ファイル編集処理
        /// </summary>
        /// <param name="targetDictationRef">編集対象</param>
        /// <param name="calledFromChangeStatus">ChangeStatus() から呼ばれた</param>
        /// <param name="calledFromEditJobData">EditJobData からのみ設定</param>
        /// <returns>処理結果</returns>
        internal ResultCode EditDictation( DictationReference targetDictationRef, out CommandSpecification commandSpec, bool calledFromChangeStatus, bool calledFromEditJobData )
        {
			// Assigned first so the out parameter is set even on the early returns below.
			commandSpec = new CommandSpecification( true, AsyncCommand.Unknown );
			// Calls from ChangeStatus skip the null and online checks here and go straight to the
			// main edit.
			if( ! calledFromChangeStatus )
            {
                commandSpec = new CommandSpecification( true, AsyncCommand.Unknown );
                if ((targetDictationRef == null) || (targetDictationRef.IDString == null))
                {
                    Logging.Error(CLASSNAME, "EditDictation", ResultCode.ArgumentNull.ToString());
                    return ResultCode.ArgumentNull;
                }

                // An offline folder is reported through NotifySyncCommandError as well as through
                // the returned code, and no edit is attempted.
                if (! FolderAccessChecker.GetInstance().IsOnline(targetDictationRef.FolderPath))
                {
                    NotifySyncCommandError(ResultCode.OPFolderIsOffline, targetDictationRef);
                    return ResultCode.OPFolderIsOffline;
                }
            }
            // The main overload assigns commandSpec again and returns the final result, including
            // its header-error mapping.
            return EditDictation(targetDictationRef, calledFromEditJobData, out commandSpec);
        }
        #endregion
    }
}
