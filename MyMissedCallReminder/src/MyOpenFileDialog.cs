/*
 * Picks a tone file for one of MainForm's four tone boxes. It lists a folder's subfolders and its
 * sound files, starting in the user's documents folder; opening a folder lists that folder, and
 * Select hands the chosen file's full path to MainForm.SetToneTextBox.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MyMissedCallReminder
{
    public class MyOpenFileDialog : Form
    {
        private const string UpEntry = "..";

        private MainMenu mainmenu;
        private MenuItem selectMenuItem;
        private MenuItem cancelMenuItem;
        private Label labelFolder;
        private ListBox listBoxFiles;
        private MainForm mainform;
        private int index;
        private string folder;

        private void InitializeComponent()
        {
            this.mainmenu = new System.Windows.Forms.MainMenu();
            this.selectMenuItem = new System.Windows.Forms.MenuItem();
            this.cancelMenuItem = new System.Windows.Forms.MenuItem();
            this.labelFolder = new System.Windows.Forms.Label();
            this.listBoxFiles = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // mainmenu
            // 
            this.mainmenu.MenuItems.Add(this.selectMenuItem);
            this.mainmenu.MenuItems.Add(this.cancelMenuItem);
            // 
            // selectMenuItem
            // 
            this.selectMenuItem.Text = "Select";
            this.selectMenuItem.Click += new System.EventHandler(this.SelectMenuItemClick);
            // 
            // cancelMenuItem
            // 
            this.cancelMenuItem.Text = "Cancel";
            this.cancelMenuItem.Click += new System.EventHandler(this.CancelMenuItemClick);
            // 
            // labelFolder
            // 
            this.labelFolder.Location = new System.Drawing.Point(0, 0);
            this.labelFolder.Name = "labelFolder";
            this.labelFolder.Size = new System.Drawing.Size(238, 20);
            // 
            // listBoxFiles
            // 
            this.listBoxFiles.Location = new System.Drawing.Point(0, 20);
            this.listBoxFiles.Name = "listBoxFiles";
            this.listBoxFiles.Size = new System.Drawing.Size(238, 248);
            this.listBoxFiles.DoubleClick += new System.EventHandler(this.ListBoxFilesDoubleClick);
            // 
            // MyOpenFileDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(238, 268);
            this.Controls.Add(this.listBoxFiles);
            this.Controls.Add(this.labelFolder);
            this.Menu = this.mainmenu;
            this.Name = "MyOpenFileDialog";
            this.Text = "Select tone";
            this.ResumeLayout(false);

        }

        public MyOpenFileDialog(MainForm mainform, int index)
        {
            this.mainform = mainform;
            this.index = index;
            InitializeComponent();
            ListFolder(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
        }

        /// <summary>
        /// Lists the entry that goes one folder up, the subfolders and the .wav and .mp3 files.
        /// </summary>
        void ListFolder(string path)
        {
            folder = path;
            labelFolder.Text = path;
            listBoxFiles.Items.Clear();
            if (Directory.GetParent(path) != null)
                listBoxFiles.Items.Add(UpEntry);
            foreach (string dir in Directory.GetDirectories(path))
                listBoxFiles.Items.Add(Path.GetFileName(dir) + Path.DirectorySeparatorChar);
            foreach (string file in Directory.GetFiles(path))
            {
                string extension = Path.GetExtension(file).ToLowerInvariant();
                if (extension == ".wav" || extension == ".mp3")
                    listBoxFiles.Items.Add(Path.GetFileName(file));
            }
        }

        /// <summary>
        /// The full path of the chosen entry, or null when nothing is chosen.
        /// </summary>
        string ChosenPath()
        {
            if (listBoxFiles.SelectedItem == null)
                return null;
            string entry = (string)listBoxFiles.SelectedItem;
            if (entry == UpEntry)
                return Directory.GetParent(folder).FullName;
            return Path.Combine(folder, entry.TrimEnd(Path.DirectorySeparatorChar));
        }

        void ListBoxFilesDoubleClick(object sender, EventArgs e)
        {
            string path = ChosenPath();
            if (path != null && Directory.Exists(path))
                ListFolder(path);
        }

        void SelectMenuItemClick(object sender, EventArgs e)
        {
            string path = ChosenPath();
            if (path != null && File.Exists(path))
            {
                mainform.SetToneTextBox(index, path);
                Close();
            }
        }

        void CancelMenuItemClick(object sender, EventArgs e)
        {
            Close();
        }
    }
}
