using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;


namespace CV4.Data.Classes {

    /// <summary>
    /// Provides methods to encrypt and decrypt files.
    /// </summary>
    public class FileEncryption {

        #region Constants

        /// <summary>
        /// The file extension to use for unencrypted SQL files.
        /// </summary>
        public const string UNENCRYPTED_SQL_FILE_EXTENSION = "sql";

        /// <summary>
        /// The file extension to use for encrypted SQL files.
        /// </summary>
        public const string ENCRYPTED_SQL_FILE_EXTENSION = "cv4s";

        /// <summary>
        /// The file extension to use for unencrypted text files.
        /// </summary>
        public const string UNENCRYPTED_TXT_FILE_EXTENSION = "txt";

        /// <summary>
        /// The file extension to use for encrypted text files.
        /// </summary>
        public const string ENCRYPTED_TXT_FILE_EXTENSION = "cv4t";

        #endregion

        #region Properties

        private string _initVector = "IV_PLACEHOLDER16";

        private readonly Dictionary<string, string> _encryptedExtensions;

        /// <summary>
        /// Gets the internal Dictionary acting as a map for encrypted file extensions.
        /// </summary>
        /// <value>
        /// The encrypted extensions.
        /// </value>
        public Dictionary<string, string> EncryptedExtensions {
            get { return this._encryptedExtensions; }
        }

        private readonly Dictionary<string, string> _decryptedExtensions;

        /// <summary>
        /// Gets the internal Dictionary acting as a map for decrypted file extensions.
        /// </summary>
        /// <value>
        /// The decrypted extensions.
        /// </value>
        public Dictionary<string, string> DecryptedExtensions {
            get { return this._decryptedExtensions; }
        }

        private readonly byte[] _password;

        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="FileEncryption"/> class.
        /// </summary>
        public FileEncryption() {
            Security objSecurity = new Security();

            this._password = objSecurity.GetEncryptionPassword();

            //Extension-Mapping
            this._encryptedExtensions = new Dictionary<string, string>() {
				{UNENCRYPTED_SQL_FILE_EXTENSION, ENCRYPTED_SQL_FILE_EXTENSION},
				{UNENCRYPTED_TXT_FILE_EXTENSION, ENCRYPTED_TXT_FILE_EXTENSION}
			};

            this._decryptedExtensions = new Dictionary<string, string>() {
				{ENCRYPTED_SQL_FILE_EXTENSION, UNENCRYPTED_SQL_FILE_EXTENSION},
				{ENCRYPTED_TXT_FILE_EXTENSION, UNENCRYPTED_TXT_FILE_EXTENSION}
			};
        }

        /// <summary>
        /// Encrypts a file.
        /// </summary>
        /// <param name="inputFile">The input file.</param>
        /// <returns>A FileInfo object relating to the new file.</returns>
        public FileInfo EncryptFile(string inputFile) {
            FileInfo objInputFile = new FileInfo(inputFile);

            return this.EncryptFile(objInputFile);
        }

        /// <summary>
        /// Encrypts the file.
        /// </summary>
        /// <param name="inputFile">The input file.</param>
        /// <returns>A FileInfo object relating to the new file.</returns>
        public FileInfo EncryptFile(FileInfo inputFile) {
            byte[] bytePassword = this._password;
            string strInputDirectory = inputFile.DirectoryName;
            string strInputFileName = Path.GetFileNameWithoutExtension(inputFile.Name);
            string strInputFileExtension = inputFile.Extension.Replace(".", "");
            string strOutputFileExtension = this._encryptedExtensions[strInputFileExtension];
            string strOutputFile = Path.Combine(strInputDirectory, string.Format("{0}.{1}", strInputFileName, strOutputFileExtension));

            FileStream objFileStreamOutput = new FileStream(strOutputFile, FileMode.Create);
            RijndaelManaged objRijndaelManaged = new RijndaelManaged();
            byte[] byteVector = Encoding.ASCII.GetBytes(this._initVector);
            CryptoStream objCryptoStream = new CryptoStream(objFileStreamOutput, objRijndaelManaged.CreateEncryptor(bytePassword, byteVector), CryptoStreamMode.Write);
            FileStream objFileStreamInput = new FileStream(inputFile.FullName, FileMode.Open);

            int intData;

            while ((intData = objFileStreamInput.ReadByte()) != -1) {
                objCryptoStream.WriteByte((byte)intData);
            }

            objFileStreamInput.Close();
            objCryptoStream.Close();
            objFileStreamOutput.Close();

            return new FileInfo(strOutputFile);
        }

        /// <summary>
        /// Decrypts a file.
        /// </summary>
        /// <param name="inputFile">The input file.</param>
        /// <returns>A FileInfo object relating to the new file.</returns>
        public FileInfo DecryptFile(string inputFile) {
            FileInfo objInputFile = new FileInfo(inputFile);

            return this.DecryptFile(objInputFile);
        }

        /// <summary>
        /// Decrypts a file.
        /// </summary>
        /// <param name="inputFile">The input file.</param>
        /// <returns>A FileInfo object relating to the new file.</returns>
        public FileInfo DecryptFile(FileInfo inputFile) {
            byte[] byteVector = Encoding.ASCII.GetBytes(this._initVector);
            byte[] bytePassword = this._password;
            string strInputDirectory = inputFile.DirectoryName;
            string strInputFileName = Path.GetFileNameWithoutExtension(inputFile.Name);
            string strInputFileExtension = inputFile.Extension.Replace(".", "");
            string strOutputFileExtension = this._decryptedExtensions[strInputFileExtension];
            string strOutputFile = Path.Combine(strInputDirectory, string.Format("{0}.{1}", strInputFileName, strOutputFileExtension));

            FileStream objFileStreamInput = new FileStream(inputFile.FullName, FileMode.Open);
            RijndaelManaged objRijndaelManaged = new RijndaelManaged();
            CryptoStream objCryptoStream = new CryptoStream(objFileStreamInput, objRijndaelManaged.CreateDecryptor(bytePassword, byteVector), CryptoStreamMode.Read);
            FileStream objFileStreamOutput = new FileStream(strOutputFile, FileMode.Create);

            int intData;

            while ((intData = objCryptoStream.ReadByte()) != -1) {
                objFileStreamOutput.WriteByte((byte)intData);
            }

            objFileStreamOutput.Close();
            objCryptoStream.Close();
            objFileStreamInput.Close();

            return new FileInfo(strOutputFile);
        }

        #endregion

    }
}
