/*
 * Turns a filter string of name|pattern pairs into a list of FileType choices, and raises
 * FilterChanged whenever the selected index changes. Each FileType compiles its wildcard patterns
 * into one case-insensitive regular expression. SearchIn tests each file directly in a folder
 * against that expression and against a set of excluded attributes, and adds the matches to the
 * caller's list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Permissions;

namespace brilaLio
{
	///<summary>Allows the user to choose a few predefined search filters.</summary>
    internal class FileFilterComboBox : Elegant.Ui.ComboBox
	{
		/// <summary>
		/// Raw filter string after validation; it holds names and patterns in alternating
		/// positions.
		/// </summary>
		private string					filter;

		const char filterSeparator = '|';
		const string allFilesFilter = "All Files|*.*";

		/// <devdoc>
		///  <para>Occurs when the selected filter changes.</para>
		/// </devdoc>
		public event EventHandler FilterChanged;

		/// <devdoc>
		///  <para>Gets or sets the current file name filter
		///     string, which determines the choices that
		///     appear in the "Files of type" box.</para>
		/// </devdoc>
		[
		Localizable(true),
		Description("The file filters to display in the dialog box, for example, \"C# files|*.cs|All files|*.*\"."),
		Category("Behavior"),
		DefaultValue("")
		]	
		public string Filter 
		{
			get 
			{ 
				// Returns an empty string rather than null before any value is set.
				return filter ?? string.Empty;
			}
			set 
			{
                // Setting the current value again does not rebuild the items or reset the
                // selection.
                if (value != filter)
                {
                    if (String.IsNullOrEmpty(value))
                    {
                        value = allFilesFilter;
                    }
                    else
                    {
                        string[] tokens = value.Split(filterSeparator);
                        // Names and patterns must pair up. "Images|*.png;*.jpg|All|*.*" gives 4
                        // tokens and two choices, while "Images" gives 1 token and falls back to
                        // all files.
                        if (tokens == null || (tokens.Length % 2) != 0)
                        {
                            value = allFilesFilter;
                        }
                    }

                    filter = value;
                    FillFilters();
                }
			}
		}

		/// <summary>
		/// Falls back to the first item when nothing is selected. Items must not be empty; after
		/// construction the Filter setter always leaves at least one item.
		/// </summary>
		public FileType SelectedFilter
		{
			get
			{
                if (this.SelectedItem == null)
                    return (FileType)this.Items[0];
                else
				    return (FileType)this.SelectedItem;
			}
		}

		///<summary>Initializes a new instance of the <see cref='FileFilterComboBox'/>
		///         class.</summary>
		public FileFilterComboBox()
		{
            Editable = false;
            this.LabelText = "Filter";
			Filter = allFilesFilter;
            this.InformativenessFixedLevel = "Elegant.Ui.ComboBoxInformativenessLevel:ComboBoxWithLabel";
		}

        /// <summary>
        /// Token i-1 is the display name and token i is the semicolon-separated pattern list.
        /// Setting index 0 selects the first choice.
        /// </summary>
        protected void FillFilters()
        {
            Items.Clear();

            if (filter != null)
            {
                string[] tokens = filter.Split(filterSeparator);

                for (int i = 1; i < tokens.Length; i+=2)
                {
                    Items.Add(new FileType(tokens[i-1], tokens[i].Split(';')));
                }
                this.SelectedIndex = 0;
            }
        }

        protected override void OnSelectedIndexChanged()
        {
            base.OnSelectedIndexChanged();

            if (FilterChanged != null)
                FilterChanged(this, new EventArgs());
        }
	}

    public class FileType
    {
        readonly string name;
        readonly string[] extensions;

        readonly string filterPattern;
        readonly bool includeAllFiles;
        readonly System.Text.RegularExpressions.Regex reg;

        public FileType(string name, string[] extensions)
        {
            this.name = name;
            this.extensions = extensions;
            // A lone "*.*" matches every name without using the regex, so it also matches names
            // that contain no dot.
            if (extensions.Length == 1 && extensions[0] == "*.*")
            {
                this.includeAllFiles = true;
            }

            // Each pattern becomes one bracketed group between ^ and $, with groups separated by
            // |. For example, "*.png" becomes ^(.*\.png)$.
            this.filterPattern = "^";

            for (int j = 0; j < extensions.Length; j++)
            {
                if (j > 0) this.filterPattern += '|';

                this.filterPattern += '(';

                for (int i = 0; i < extensions[j].Length; i++)
                {
                    switch (extensions[j][i])
                    {
                        case '*': this.filterPattern += ".*"; break;
                        case '?': this.filterPattern += '.'; break;

                        // A backslash makes the next character literal, so "\*" matches only an
                        // asterisk. A backslash at the end of a pattern is dropped.
                        case '\\': if (i < extensions[j].Length - 1)
                                this.filterPattern += System.Text.RegularExpressions.Regex.Escape(extensions[j][++i].ToString());

                        break;

                        default: this.filterPattern += System.Text.RegularExpressions.Regex.Escape(extensions[j][i].ToString()); break;
                    }
                }
                this.filterPattern += ')';
            }

            this.filterPattern += '$';

            this.reg = new System.Text.RegularExpressions.Regex(filterPattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }

        public static FileType ImageFormats = new FileType("Image Files", new string[] { "*.jpg", "*.jpeg", "*.png", "*.bmp", "*.gif", "*.ico", "*.icon", "*.wmf", "*.emf", "*.exif", "*.tif", "*.tiff" });

        public override string ToString()
        {
            return name;
        }

        public string Name { get { return this.name; } }

        public string[] Extensions { get { return this.extensions; } }

        /// <summary>
        /// Joins the patterns with ';'; {"*.png","*.jpg"} gives "*.png;*.jpg".
        /// </summary>
        public string SearchPattern
        {
            get
            {
                string result = string.Empty;
                for (int i = 0; i < this.extensions.Length; i++)
                {
                    if (i > 0) result += ';';
                    result += this.extensions[i];
                }

                return result;
            }
        }

        public bool IncludeAllFiles
        {
            get
            {
                return this.includeAllFiles;
            }
        }

        /// <summary>
        /// Only files directly in dir are checked, not those in subfolders, and a folder that does
        /// not exist adds nothing. Matches are appended, so the caller clears the list first.
        /// </summary>
        public void SearchIn(string dir, System.IO.FileAttributes disallowedAttr, List<System.IO.FileInfo> matchedFiles)
        {
            if (System.IO.Directory.Exists(dir))
            {
                System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(dir);

                foreach (System.IO.FileInfo f in di.GetFiles())
                {
                    System.IO.FileAttributes attr = f.Attributes;
                    // A file is skipped if it shares any attribute bit with disallowedAttr.
                    if ((attr & disallowedAttr) == 0 && this.IsOneOf(f.Name))
                    {
                        matchedFiles.Add(f);
                    }
                }
            }
        }
        /// <summary>
        /// The test runs against the whole string it is given, so SearchIn passes the bare file
        /// name.
        /// </summary>
        public bool IsOneOf(string path)
        {
            if (this.includeAllFiles)
                return true;

            return this.reg.IsMatch(path);
        }
    }
}
