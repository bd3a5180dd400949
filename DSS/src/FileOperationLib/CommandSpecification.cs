/*
 * Carries what a file operation hands on to the frame-composition step: whether it finished
 * synchronously and which asynchronous command follows. Only the constructor assigns the two
 * values, so they stay fixed after creation.
 */
namespace DSS.FileOperationLib
{
    /// <summary>
    /// ファイル操作の後にフレーム構成処理へ送るコマンドの指定
    /// </summary>
    public class CommandSpecification
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="hasCommand">同期処理で完了したか(true)、非同期コマンドが続くか(false)</param>
        /// <param name="preCommand">続く非同期コマンド</param>
        public CommandSpecification(bool hasCommand, AsyncCommand preCommand)
        {
            // The processor methods in this library that finish at once pass true together with
            // AsyncCommand.Unknown.
            HasCommand = hasCommand;
            PreCommand = preCommand;
        }

        /// <summary>同期処理で完了したか</summary>
        public bool HasCommand { get; private set; }

        /// <summary>続く非同期コマンド</summary>
        public AsyncCommand PreCommand { get; private set; }
    }
}
