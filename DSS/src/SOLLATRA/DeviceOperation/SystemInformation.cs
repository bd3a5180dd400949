/*
 * Wraps a recorder device. When the device interface is not null, it builds a
 * SystemInformationSinceVer3 from the capabilities, settings and recorder information given to the
 * constructor, then subscribes to that object's author ID and active media change notifications.
 * Each notification is raised again to at most one handler held by this class, with this object as
 * the sender. ModelName is forwarded to the inner object whenever it exists. Dispose removes the
 * stored handlers and disposes the inner object; the finalizer only marks the instance disposed.
 */
using System;

namespace DSS.DeviceOperation
{
	public class SystemInformation:IDisposable
	{
		private bool disposed = false;

		private OlyAudComLib.IOADvrDevice ioaDvr;

		private SystemInformationSinceVer3 system3InfoClass;

		/// <summary>
		/// Modelname is set from Information of Recorder.
		/// </summary>
		private string modelName;

		#region property
		internal string ModelName
		{
			private get { return this.modelName; }
			set
			{
				this.modelName = value;
				// The inner object is null when no device interface was given or after Dispose; in
				// either case the name is only stored here.
				if (this.system3InfoClass != null)
				{
					this.system3InfoClass.ModelName = this.modelName;
				}
			}
		}

		public SystemInformationSinceVer3 system3Info
		{
			get{ return this.system3InfoClass; }
		}
		
		#endregion

		#region constructor/destructor
		internal SystemInformation(
			OlyAudComLib.IOADvrDevice				ioaDvr,
			OlyAudComLib.IOADvrCapabilities2		dvrCapabilities,
			OlyAudComLib.IOADvrSettings3			dvrSettings,
			RecorderInformation						recorderInformation)
		{
			this.ioaDvr = ioaDvr;
			// ioaDvr must be assigned before this call, because CreateSystem3Info checks it and
			// passes it to the inner object.
			CreateSystem3Info(dvrCapabilities, dvrSettings, recorderInformation);
		}

		~SystemInformation()
		{
			this.Dispose(false);
		}
		#endregion

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose
		/// </summary>
		protected virtual void Dispose(bool isDisposing)
		{
			// The handlers are removed and the inner object is disposed only when Dispose() runs
			// first; disposed is set even on the finalizer path, so any later call does nothing.
			if (this.disposed == false)
			{
				if(isDisposing == true)
				{
					UnsubscribeAuthorIDChangeNotify();
					UnsubscribeActiveMediaChangeNotify();
					if(this.system3InfoClass != null)
					{
						this.system3InfoClass.Dispose();
						this.system3InfoClass = null;
					}
				}
			}
			this.disposed = true;
		}

		private void CreateSystem3Info(
			OlyAudComLib.IOADvrCapabilities2		dvrCapabilities,
			OlyAudComLib.IOADvrSettings3			dvrSettings,
			RecorderInformation						recorderInformation)
		{
			// With no device interface the inner object stays null, so system3Info returns null,
			// no notifications are hooked, and ModelName and Dispose skip it.
			if(this.ioaDvr == null)
			{
				return;
			}
			this.system3InfoClass = new DeviceOperation.SystemInformationSinceVer3(
				this.ioaDvr,
				dvrCapabilities,
				dvrSettings,
				recorderInformation);
			if(this.system3InfoClass != null)
			{
				this.system3Info.SubscribeAuthorIDChangeNotify(
					new Device.DelegateAuthorIDChangeNotify(OnChangeAuthorID));
				this.system3Info.SubscribeActiveMediaChangeNotify(
					new StorageDevice.DelegateChangeActiveMedia(OnChangeActiveMedia));
			}
		}

		#region AuthorID change
		private Device.DelegateAuthorIDChangeNotify keepAuthorIDChangeNotify = null;
		private event Device.DelegateAuthorIDChangeNotify AuthorIDChangeNotify = null;
		internal void SubscribeAuthorIDChangeNotify(DeviceOperation.Device.DelegateAuthorIDChangeNotify function)
		{
			// Only the first function is kept; later calls are ignored until Dispose clears the
			// stored handler.
			if (this.keepAuthorIDChangeNotify == null)
			{
				this.keepAuthorIDChangeNotify = function;
				this.AuthorIDChangeNotify += this.keepAuthorIDChangeNotify;
			}
		}
		private void UnsubscribeAuthorIDChangeNotify()
		{
			if(this.keepAuthorIDChangeNotify != null)
			{
				this.AuthorIDChangeNotify -= this.keepAuthorIDChangeNotify;
				this.keepAuthorIDChangeNotify = null;
			}
		}
		private void OnChangeAuthorID(object sender, DeviceOperation.AuthorIDChangeEventArgs e)
		{
			// The null check covers the time before a handler is attached and after Dispose
			// removes it; the inner object's sender is replaced by this.
			if (this.AuthorIDChangeNotify != null)
			{
				this.AuthorIDChangeNotify(this, e);
			}
		}
		#endregion

		#region ActiveMediaChange
		private StorageDevice.DelegateChangeActiveMedia keepActiveMediaChangeNotify = null;
		private event StorageDevice.DelegateChangeActiveMedia ActiveMediaChangeNotify = null;
		internal void SubscribeActiveMediaChangeNotify(DeviceOperation.StorageDevice.DelegateChangeActiveMedia function)
		{
			// As with author ID changes, only the first function is attached until Dispose clears
			// it.
			if(this.keepActiveMediaChangeNotify == null)
			{
				this.keepActiveMediaChangeNotify = function;
				this.ActiveMediaChangeNotify += this.keepActiveMediaChangeNotify;
			}
		}
		private void UnsubscribeActiveMediaChangeNotify()
		{
			if(this.keepActiveMediaChangeNotify != null)
			{
				this.ActiveMediaChangeNotify -= this.keepActiveMediaChangeNotify;
				this.keepActiveMediaChangeNotify = null;
			}
		}
		private void OnChangeActiveMedia(object sender, ActiveMediaChangeEventArgs e)
		{
			if (this.ActiveMediaChangeNotify != null)
			{
				this.ActiveMediaChangeNotify(this, e);
			}
		}
		#endregion
	}
}
