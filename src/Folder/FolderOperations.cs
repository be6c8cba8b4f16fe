namespace TestScenarios.Folder
{
	// usings 
	using Torvonix.Foundation.BusinessObjects;
	using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects;

	/// <summary>
	/// Class that holds folder operations
	/// </summary>
	public class FolderOperations
	{
		/// <summary>
		/// Create new folder
		/// </summary>
		/// <param name="parentFolderId">Parent folder id, null to root folder</param>
		/// <param name="name">Name of the folder</param>
		/// <returns>Returns the folder</returns>
		public static Folder CreateFolder(long? parentFolderId, string name)
		{
			// obtain parent folder, if it is specified
			Folder parentFolder = null;
			// Both null and zero mean no parent, so the folder goes under the folder named "\\".
			if (parentFolderId.HasValue && parentFolderId != default(long))
			{
				parentFolder = new GetObjectByIdInput { Type = new Folder(), Id = parentFolderId.Value }.GetObjectByIdSync().Instance as Folder;
			}
			else
			{
				parentFolder = new GetObjectByNameInput { Type = new Folder(), Name = "\\" }.GetObjectByNameSync().Instance as Folder;
			}

			Folder folder = new Folder
			{
				Name = name ?? string.Format("Z_Automatic_Created_Test_Folder_{0}", Utilities.GetUniqueKey()),
				ParentFolder = parentFolder
			};

			folder.Description = folder.Name;

			CreateObjectInput createObjectInput = new CreateObjectInput();
			createObjectInput.Object = folder;
			return createObjectInput.CreateObjectSync().Object as Folder;
		}

		/// <summary>
		/// Terminate folder
		/// </summary>
		/// <param name="folderId">Folder id</param>
		public static void TerminateFolder(long folderId)
		{
			// obtain folder
			Folder folder = new GetObjectByIdInput { Type = new Folder(), Id = folderId }.GetObjectByIdSync().Instance as Folder;
			// No state check here, unlike TearDown, so an already terminated folder is still sent
			// for termination.
			TerminateObjectInput folderTerminateObjectInput = new TerminateObjectInput();
			folderTerminateObjectInput.Object = folder;
			folderTerminateObjectInput.TerminateObjectSync();
		}
	}
}
