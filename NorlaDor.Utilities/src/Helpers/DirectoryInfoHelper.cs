using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace NorlaDor.Utilities.Helpers
{
	/// <summary>
	/// <see cref="DirectoryInfo"/> 클래스 확장 헬퍼 클래스입니다.
	/// </summary>
	public static class DirectoryInfoHelper
	{
		/// <summary>
		/// 특정 폴더에 있는 해당 확장자들의 파일들을 모두 찾아 반환합니다.
		/// <example>string[] files = dir.GetFiles("*.txt", "*.jpg");</example>
		/// </summary>
		/// <param name="src">검색 폴더</param>
		/// <param name="patterns">검색 확장자 파일 목록</param>
		/// <returns>해당 폴더에서 검색된 모든 파일 목록</returns>
		public static FileInfo[] GetFiles(this DirectoryInfo src, params string[] patterns)
		{
			// Results follow the order of the patterns. A file that matches two patterns appears
			// twice.
			var foundFiles = new List<FileInfo>();
			foreach (var pattern in patterns)
				foundFiles.AddRange(src.GetFiles(pattern));

			return foundFiles.ToArray();
		}

		/// <summary>
		/// 특정 폴더와 하위 폴더에 있는 해당 확장자의 파일을 모두 찾아 반환합니다.
		/// <example>FileInfo[] fileInfo = dirInfo.FindFilesRecursive("*.txt");</example>
		/// </summary>
		/// <param name="src">검색 폴더</param>
		/// <param name="pattern">검색 확장자 목록</param>
		/// <remarks>위치 별 탐색 우선 순위가 다를 수 있으니 검색 순서에 유의해 주세요</remarks>
		/// <returns>검색 위치에서 나온 첫 번째 파일</returns>
		public static FileInfo FindFileRecursive(this DirectoryInfo src, string pattern)
		{
			// The search is depth-first. Files in this folder win over any subfolder, and
			// subfolders are visited in the order GetDirectories returns them.
			var files = src.GetFiles(pattern);
			if (files.Length > 0)
				return files[0];

			foreach (var folder in src.GetDirectories())
			{
				var foundFile = FindFileRecursive(folder, pattern);
				if (foundFile != null)
					return foundFile;
			}

			// Returns null when no folder at any depth holds a match.
			return null;
		}

		/// <summary>
		/// 특정 폴더와 하위 폴더에 있는 파일들을 모두 찾아 반환합니다.
		/// <example>FileInfo[] fileInfo = dirInfo.FindFilesRecursive();</example>
		/// </summary>
		/// <param name="src">검색 폴더</param>
		/// <param name="predicate">검색 확장자 파일 셀렉터</param>
		/// <remarks>위치 별 탐색 우선 순위가 다를 수 있으니 검색 순서에 유의해 주세요</remarks>
		/// <returns>검색 위치에서 나온 첫 번째 파일</returns>
		public static FileInfo FindFileRecursive(this DirectoryInfo src, Func<FileInfo, bool> predicate)
		{
			// The first file in this folder that passes the predicate is returned before any
			// subfolder is searched.
			foreach (var file in src.GetFiles())
			{
				if (predicate(file))
					return file;
			}

			foreach (var folder in src.GetDirectories())
			{
				var foundFile = FindFileRecursive(folder, predicate);
				if (foundFile != null)
					return foundFile;
			}

			return null;
		}

		/// <summary>
		/// 특정 폴더와 하위 폴더에 있는 해당 확장자의 파일을 모두 찾아 반환합니다.
		/// <example>FileInfo[] fileInfo = dirInfo.FindFilesRecursive("*.txt");</example>
		/// </summary>
		/// <param name="src">검색 폴더</param>
		/// <param name="pattern">검색 확장자 목록</param>
		/// <returns>검색 위치에서 나온 파일 목록</returns>
		public static FileInfo[] FindFilesRecursive(this DirectoryInfo src, string pattern)
		{
			var foundFiles = new List<FileInfo>();
			FindFilesRecursive(src, pattern, foundFiles);
			return foundFiles.ToArray();
		}

		/// <summary>
		/// 특정 폴더와 하위 폴더에 있는 파일들을 모두 찾아 반환합니다.
		/// <example>FileInfo[] fileInfo = dirInfo.FindFilesRecursive();</example>
		/// </summary>
		/// <param name="src">검색 폴더</param>
		/// <param name="predicate">검색 확장자 파일 셀렉터</param>
		/// <returns>검색 위치에서 나온 파일 목록</returns>
		public static FileInfo[] FindFilesRecursive(this DirectoryInfo src, Func<FileInfo, bool> predicate)
		{
			var foundFiles = new List<FileInfo>();
			FindFilesRecursive(src, predicate, foundFiles);
			return foundFiles.ToArray();
		}

		private static void FindFilesRecursive(DirectoryInfo directory, string pattern, List<FileInfo> foundFiles)
		{
			// One shared list collects results across all recursion levels.
			foundFiles.AddRange(directory.GetFiles(pattern));

			directory
				.GetDirectories()
				.ForEach(dir => FindFilesRecursive(dir, pattern, foundFiles));
		}

		private static void FindFilesRecursive(DirectoryInfo directory, Func<FileInfo, bool> predicate, List<FileInfo> foundFiles)
		{
			foundFiles.AddRange(directory.GetFiles().Where(predicate));

			directory
				.GetDirectories()
				.ForEach(dir => FindFilesRecursive(dir, predicate, foundFiles));
		}

		/// <summary>
		/// 폴더의 모든 컨텐츠를 맹목할 수 있는 위치로 복사합니다.
		/// </summary>
		/// <param name="src">원본 폴더</param>
		/// <param name="targetPath">대상 경로</param>
		/// <returns>복사된 후의 폴더</returns>
		public static DirectoryInfo CopyTo(this DirectoryInfo src, string targetPath)
		{
			// The target folder need not exist, because the overload below creates it.
			var targetDirectory = new DirectoryInfo(targetPath);

			CopyTo(src, targetDirectory);

			return targetDirectory;
		}

		/// <summary>
		/// 폴더의 모든 컨텐츠를 맹목할 수 있는 위치로 복사합니다.
		/// </summary>
		/// <param name="src">원본 폴더</param>
		/// <param name="targetDirectory">대상 폴더</param>
		public static void CopyTo(this DirectoryInfo src, DirectoryInfo targetDirectory)
		{
			// Create also makes any missing parent folders.
			if (!targetDirectory.Exists)
				targetDirectory.Create();

			// Subfolders are copied before the files at this level.
			foreach (var dirInfo in src.GetDirectories())
				CopyTo(dirInfo, Path.Combine(targetDirectory.FullName, dirInfo.Name));

			// FileInfo.CopyTo without overwrite throws if the file already exists, so copying into
			// a populated folder stops at the first name clash.
			foreach (var fileInfo in src.GetFiles())
				fileInfo.CopyTo(Path.Combine(targetDirectory.FullName, fileInfo.Name));
		}

		/// <summary>
		/// 지정한 폴더의 크기를 계산합니다.
		/// </summary>
		/// <param name="src">계산할 폴더</param>
		/// <returns>폴더 크기</returns>
		public static long GetSize(this DirectoryInfo src)
		{
			// Total size in bytes of all files at any depth. For example, a 100-byte file plus a
			// subfolder holding a 50-byte file gives 150.
			long length = 0;

			src.GetFiles().ForEach(file => { length += file.Exists ? file.Length : 0; });
			src.GetDirectories().ForEach(dir => { length += dir.Exists ? dir.GetSize() : 0; });

			return length;
		}

		/// <summary>
		/// 파일을 일괄 제거합니다.
		/// </summary>
		/// <param name="src">정리할 폴더</param>
		/// <param name="pattern">정리할 파일 형식 또는 파일명</param>
		/// <param name="includeSubFolder">하위 폴더 포함 여부 입니다.</param>
		/// <returns>총 삭제된 파일 개수</returns>
		public static int DeleteFiles(this DirectoryInfo src, string pattern, bool includeSubFolder = false)
		{
			var deleteCount = 0;
			// If a Delete throws, the exception propagates and the files counted before it are
			// already gone.
			src.GetFiles(
				pattern,
				includeSubFolder ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
				.ForEach(file => { file.Delete(); deleteCount++; });

			return deleteCount;
		}
	}
}
