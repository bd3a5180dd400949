/*
 * Gives each test a fresh XDG_CONFIG_HOME holding a returning typist's options and a data folder,
 * and adds a POP3 e-mail profile that points at the dovecot fixture. A manual receive then runs on
 * its own STA thread, which pumps messages until a ReceivingEnd status arrives. The checks read
 * the status events, the staged files under the upload cache, mailrecv.xml and the profile's last
 * receive time. The last test instead edits the saved profile file on disk and reopens the options
 * to read the address list from it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DorviRel.Utility;
using DSS.DssFormat;
using DSS.DssFormat.IO;
using DSS.GUIResourceLib;
using DSS.TransferOperationLib;
using DSS.WorkflowLib;
using OptionManagement;
using SOLLATRA.TransferOperationLib;
using Xunit;

namespace DorviRel.Tests.Mail
{
    /// <summary>
    /// "Receive E-mail Manually" as HideForm runs it: TransferOperation over the typist's options,
    /// receiving from dovecot and staging into the upload cache. The options, mailrecv.xml and the
    /// data folder live under a fresh application data folder, so this shares the options tests'
    /// collection. The address list comes from the same options.
    /// </summary>
    [Collection("UtilDataManager")]
    public class MailReceiveTests : IClassFixture<DovecotServer>, IDisposable
    {
        private readonly DovecotServer server;
        /// <summary>
        /// Kept so Dispose can put the variable back after each test.
        /// </summary>
        private readonly string oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder.
        /// </summary>
        private readonly string configHome = Path.Combine(Path.GetTempPath(), "DorviRelMail" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Fixed send time, whose local-time form is compared with the stored last receive time.
        /// </summary>
        private readonly DateTimeOffset sent = new DateTimeOffset(2026, 12, 1, 9, 30, 0, TimeSpan.Zero);

        public MailReceiveTests(DovecotServer server)
        {
            this.server = server;
            Directory.CreateDirectory(configHome);
            // Set before the options are opened, so the profile and mailrecv.xml end up under
            // configHome.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
            // A typist who signed in before starts the program again.
            TestSettings.StartAsReturningUser(CloudUserType.Typist);
            // The data folder (and so the upload cache) is the setting's.
            OptionManager options = UtilDataManager.GetInstance().OptionManager;
            options.GetCfgDapGeneral(out CfgDapGeneral general);
            general.DataFolderPath = Path.Combine(configHome, "data");
            options.SetCfgDapGeneral(general);
        }

        public void Dispose()
        {
            // The singleton is destroyed before the variable is restored and the folder removed,
            // so the next test in the collection opens its own.
            UtilDataManager.DestoryInstance();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfigHome);
            Directory.Delete(configHome, true);
        }

        /// <summary>The default POP3 profile, keeping mail on the server.</summary>
        private static void AddProfile(string user, string password, int port)
        {
            // The profile uses Protocol 1 with POPPort, no SSL, DeliveryServerSave 1 and an empty
            // LastDateTime. User and password go into the XML text as given.
            XmlDocument xml = new XmlDocument();
            xml.LoadXml("<EmailProfile><ProfileId>1</ProfileId><ProfileDefault>1</ProfileDefault><Protocol>1</Protocol>"
                + "<WebMailType>0</WebMailType><ProfileName>office</ProfileName><AccountName>" + user + "</AccountName>"
                + "<Password>" + password + "</Password><ServerInformationIncomming>127.0.0.1</ServerInformationIncomming>"
                + "<ServerInformationOutgoing>127.0.0.1</ServerInformationOutgoing><LastDateTime></LastDateTime><SelectedInbox />"
                + "<Detail><POPPort>" + port + "</POPPort><POPSSL>0</POPSSL><POPSSLMode>0</POPSSLMode><SMTPPort>25</SMTPPort>"
                + "<SMTPSSL>0</SMTPSSL><SMTPSSLMode>0</SMTPSSLMode><OutgoingServerAuthentication>0</OutgoingServerAuthentication>"
                + "<OutgoingServerValue>0</OutgoingServerValue><DeliveryServerSave>1</DeliveryServerSave><OAuth>0</OAuth></Detail>"
                + "</EmailProfile>");
            Assert.Equal(Return.Success, UtilDataManager.GetInstance().OptionManager.AddCfgMfEmailProfile(new CfgMfEmailProfile(xml)));
        }

        /// <summary>
        /// Starts a manual receive on a UI thread, as the tray menu does, and collects the status
        /// events until the receive ends.
        /// </summary>
        private static List<ChangeStatusbarSettingEventArgs> ReceiveManually()
        {
            List<ChangeStatusbarSettingEventArgs> statuses = new List<ChangeStatusbarSettingEventArgs>();
            // Written by the status handler and read by the pumping loop, both on the ui thread.
            bool ended = false;
            Thread ui = new Thread(() =>
            {
                OptionManager options = UtilDataManager.GetInstance().OptionManager;
                // The operation is created, started, pumped and terminated all on this one thread.
                TransferOperation transferOperation = new TransferOperation(options);
                Assert.Equal(TransferResult.Success, transferOperation.Initialize(UtilDataManager.GetInstance().ModuleType, enumSystemType.Standalone, options, out TransferOperationExec transferExec));
                // Attached before StartTransferOperation, with a local backup helper of empty path
                // and no device.
                transferExec.FileUploadObject = new DSS.UploadLib.FileUpload
                {
                    IsDelete = true,
                    BackupHelper = new BackupFolderHelper(string.Empty, DateTime.Now, BackupFolderHelper.TargetType.Local, BackupFolderHelper.DeviceType.OM_DVR),
                    Device = null,
                };
                transferExec.ChangeStatusbarSetting += (sender, e) =>
                {
                    statuses.Add(e);
                    // ended reflects only the latest status, so the loop stops at its first check
                    // after a ReceivingEnd event.
                    ended = e.changeStatus == TransferStatusId.ReceivingEnd;
                };
                Assert.Equal(TransferResult.Success, transferOperation.StartTransferOperation(TransferMode.Recv));
                // The tray's message loop, which runs the status events the receive invokes.
                for (DateTime limit = DateTime.Now.AddMinutes(2); !ended && DateTime.Now < limit; Thread.Sleep(20))
                {
                    Application.DoEvents();
                }
                // Runs whether the receive ended or the two-minute limit passed.
                transferOperation.Terminate(TransferMode.Recv);
            });
            // The thread runs in a single-threaded apartment, as a Windows Forms UI thread does.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // Join also makes the list and flag written on the ui thread visible here.
            ui.Join();
            Assert.True(ended, "the receive did not end");
            return statuses;
        }

        /// <summary>A DSS dictation as a recorder sends it.</summary>
        private static byte[] Dictation()
        {
            // Builds a DSS-format header with an author and a recorded length of 90000, cuts it to
            // DssFileHeader.Size bytes, and appends 5000 bytes of audio. A Random seeded with 7
            // yields the same bytes on every run.
            DssFileHeader header = new DssFileHeader
            {
                FileFormat = DssFileFormat.DSS,
                LicenseID = DssLicenseID.SecureDictation,
                AuthorID = "DR SMITH",
                RecTimeLength = 90000,
            };
            byte[] audio = new byte[5000];
            new Random(7).NextBytes(audio);
            return header.ToBytes().Take(DssFileHeader.Size).Concat(audio).ToArray();
        }

        [Fact]
        public void ManualReceiveStagesTheDictationAndRecordsTheMail()
        {
            // Each test uses its own account, since the fixture server lives across all tests of
            // this class.
            server.AddUser("typist", "secret");
            byte[] dictation = Dictation();
            // The note has no attachment and is one minute older than the dictation.
            server.Deliver("typist", "secret", DovecotServer.RecorderMail("note", sent.AddMinutes(-1), null, null));
            server.Deliver("typist", "secret", DovecotServer.RecorderMail("dictation", sent, "DS400001.DSS", dictation));
            // The profile is added only after both mails are in the inbox.
            AddProfile("typist", "secret", server.PopPort);

            List<ChangeStatusbarSettingEventArgs> statuses = ReceiveManually();

            Assert.Contains(statuses, e => e.changeStatus == TransferStatusId.ReceivingSaveFile);
            Assert.DoesNotContain(statuses, e => e.changeStatus == TransferStatusId.ReceivingError || e.changeStatus == TransferStatusId.ReceivingErrorPass);
            // Exactly one .DSS file exists in the whole upload cache, because the note brings
            // none.
            string staged = Assert.Single(Directory.GetFiles(PathHelper.UploadCacheRootFolder, "*.DSS", SearchOption.AllDirectories));
            // Only the start of the name is checked, so the staged name may extend the
            // attachment's name.
            Assert.StartsWith("DS400001", Path.GetFileName(staged));
            Assert.Equal(dictation, File.ReadAllBytes(staged));

            // The last mail handled is on record, and the next receive starts after it.
            string list = File.ReadAllText(Directory.GetFiles(configHome, "*mailrecv.xml", SearchOption.AllDirectories).Single());
            Assert.Contains("<Subject>dictation</Subject>", list);
            // A counter of 0 marks the mail as received without failure, as MailRecvListFileTests
            // shows.
            Assert.Contains("<Counter>0</Counter>", list);
            UtilDataManager.GetInstance().OptionManager.GetCfgMfEmailProfile(1, out CfgMfEmailProfile profile);
            // Stored as local time in yyyyMMddHHmmss, e.g. 20261201103000 on a machine one hour
            // ahead of UTC.
            Assert.Equal(sent.LocalDateTime.ToString("yyyyMMddHHmmss"), profile.strLastDateTime);
        }

        [Fact]
        public void WrongPasswordEndsInThePasswordErrorStatus()
        {
            server.AddUser("typist2", "secret");
            // The server knows typist2 with "secret", but the profile holds "wrong".
            AddProfile("typist2", "wrong", server.PopPort);

            List<ChangeStatusbarSettingEventArgs> statuses = ReceiveManually();

            ChangeStatusbarSettingEventArgs error = Assert.Single(statuses, e => e.changeStatus == TransferStatusId.ReceivingErrorPass);
            // The status carries the DSSMail authentication result as its extended code, and the
            // dialog text includes the login error string.
            Assert.Equal((uint)DSS.Mail.EnumDSSMailResult.CONFIG_AUTHENTICATE, error.extendstatus);
            Assert.Contains(DSS.GUIResourceLib.Glossary.GetString(StringResourceIds.IDS_EMAIL_ERROR_LOGIN), error.changeDialogMessage);
            // A password error still ends the receive with ReceivingEnd as the final status.
            Assert.Equal(TransferStatusId.ReceivingEnd, statuses.Last().changeStatus);
        }

        [Fact]
        public void AddressListComesFromTheDefaultPop3ProfilesStoredAddressBook()
        {
            OptionManager options = UtilDataManager.GetInstance().OptionManager;
            // Initialize succeeds even though no e-mail profile exists yet.
            Assert.Equal(TransferResult.Success, new TransferOperation(options).Initialize(ModuleType.eDesktopAppTypist, enumSystemType.Standalone, options, out TransferOperationExec _));
            // With no profile, the address list reports E_Invalid_EmptyEmailProfile.
            Assert.Equal(AddressBookResult.E_Invalid_EmptyEmailProfile, new AddressListAccess(options).GetAddressList(ModuleType.eDesktopAppTypist, out AddressList none));

            // The address book is kept in the user's profile file, beside the e-mail profiles.
            AddProfile("typist3", "secret", server.PopPort);
            // Saving writes the profile file so its address book can be edited on disk.
            options.Save();
            string file = Path.Combine(configHome, "OBVOZA", "DORVETRODesktopApp", Environment.UserName + ".xml");
            XmlDocument profile = new XmlDocument();
            profile.Load(file);
            // Replaces the PopSmtpAddress content with a single address entry.
            profile.SelectSingleNode("/Profile/MailFtp/PopSmtpAddress").InnerXml = "<MailAddress><Name>Dr Smith</Name><Address>smith@example.com</Address></MailAddress>";
            profile.Save(file);
            // Destroying and recreating the singleton makes the options read the edited file, with
            // encryption off for the reopened instance.
            UtilDataManager.DestoryInstance();
            UtilDataManager.CreateInstance(ModuleType.eDesktopAppTypist, true, isEncryptMode: false);

            Assert.Equal(AddressBookResult.Success, new AddressListAccess(UtilDataManager.GetInstance().OptionManager).GetAddressList(ModuleType.eDesktopAppTypist, out AddressList list));
            AddressData entry = Assert.Single(list.Cast<AddressData>());
            // The one address carries the name and address written into the file.
            Assert.Equal(("Dr Smith", "smith@example.com"), (entry.Name, entry.Address));
        }
    }
}
