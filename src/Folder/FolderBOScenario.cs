namespace TestScenarios.Folder
{
	// usings 
	using Torvonix.Foundation.BusinessObjects;
	using Torvonix.Foundation.BusinessObjects.QueryObject;
	using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects;
	using Torvonix.Foundation.Common;
	using Torvonix.Foundation.Common.Base;

	/// <summary>
	/// Class that encapsulates the methods for a Folder
	/// </summary>
	public class FolderBOScenario
	{
		#region Properties

		/// <summary>
		/// Gets or Sets the Folder
		/// </summary>
		public Folder Folder { get; set; }

		/// <summary>
		/// Gets or sets the ParentFolder
		/// </summary>
		public Folder ParentFolder { get; set; }

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		public FolderBOScenario()
		{
			this.Folder = null;
			this.ParentFolder = null;
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Obtain a folder with the default values
		/// </summary>
		public void GetDefaultFolder()
		{
			// Reloads a parent that already has an id, so the new folder links to its server
			// state; otherwise it falls back to the first root folder.
			if (this.ParentFolder != null && this.ParentFolder.Id > 0)
			{
				this.ParentFolder = new GetObjectByIdInput { Type = new Folder(), Id = this.ParentFolder.Id }.GetObjectByIdSync().Instance as Folder;
			}
			else
			{
				this.ParentFolder = GetRootFolder();
			}

			this.Folder = new Folder
			{
				Name = string.Format("Z_Automatic_Created_Test_Folder_{0}", Utilities.GetUniqueKey()),
				Description = "Automatic Folder",
				ParentFolder = this.ParentFolder
			};
		}

		/// <summary>
		/// Create a folder if it was not previously created
		/// </summary>
		public void Setup()
		{
			// checks if folder already created
			if (this.Folder == null)
			{
				this.GetDefaultFolder();
			}

			// A folder set before Setup is created as is; without one, a default is built under
			// the parent.
			this.Folder = new CreateObjectInput { Object = this.Folder }.CreateObjectSync().Object as Folder;
		}

		/// <summary>
		/// Terminate the folder
		/// </summary>
		public void TearDown()
		{
			// Refresh and reload folder object
			this.Folder = new GetObjectByIdInput { Type = new Folder(), Id = this.Folder.Id }.GetObjectByIdSync().Instance as Folder;

			// terminate folder if not yet terminated
			if (this.Folder.UniversalState != UniversalState.Terminated)
			{
				// IgnoreLastServiceId lets termination run on the just-reloaded object.
				new TerminateObjectInput { Object = this.Folder, IgnoreLastServiceId = true }.TerminateObjectSync();
			}
		}

		/// <summary>
		/// Get Root Folder
		/// </summary>
		/// <returns>Returns Root Folder</returns>
		public static Folder GetRootFolder()
		{
			// obtain folders that have a null parent folder (root folders)
			GetObjectsByFilterInput input = new GetObjectsByFilterInput
			{
				Type = new Folder(),
				Filter = new Torvonix.Foundation.BusinessObjects.QueryObject.FilterCollection() { new Torvonix.Foundation.BusinessObjects.QueryObject.Filter() { Name = "ParentFolderId", LogicalOperator = LogicalOperator.And, Operator = FieldOperator.IsNull, Value = null } }
			};

			var getObjectsByFilterOutput = input.GetObjectsByFilterSync();

			// get only the 1st root folder
			Folder folder = null;
			// Returns null when no root folder exists; with several roots, only the first is used.
			if (getObjectsByFilterOutput.Instance != null && getObjectsByFilterOutput.Instance.Count > 0)
			{
				folder = getObjectsByFilterOutput.Instance[0] as Folder;
			}

			return folder;
		}

		#endregion Methods
	}
}
