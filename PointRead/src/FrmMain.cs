/*
 * A two-page point-reading viewer. On load it scans the books folder into a map from subject to
 * BookResource. It picks the book whose id came from the constructor, or else the first 英语 entry,
 * and shows two consecutive pages side by side with a middle strip between them. Clicking a hot
 * area extracts that area's mp3 from the book's audio package into a temp file, once per book and
 * area, then plays it through the hidden media player while pumping UI messages. Paging, book
 * selection and unit selection all rewrite the shared leftPage/rightPage fields and reload both
 * ScalablePictureBox controls. Distinct clicked ids are counted against the book's distinct TCRID
 * total; past one half, a study record is posted, and later posts update it using the record id
 * the server returned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using AxWMPLib;
using Logger;
using Newtonsoft.Json;
using QAlbum;
using Common;
using System.Threading;
using PointRead;
using allatro.Common;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace PointRead
{
    public partial class FrmMain : Form
    {

        /// <summary>
        /// 新增v2，用于控制窗体动画的dll函数。
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool AnimateWindow(IntPtr hwnd, int dwTime, int dwFlags);


        /// <summary>
        /// 按索引从点读音频包中导出mp3文件
        /// </summary>
        /// <param name="tchFilePath"></param>
        /// <param name="audioIndex"></param>
        /// <param name="mp3FilePath"></param>
        [DllImport("TchDecode.dll")]
        public static extern Int32 ReadMp3ByIndex(string tchFilePath, Int32 audioIndex, string mp3FilePath);

        /// <summary>
        /// 应用程序载入事件。
        /// </summary>
        public event OnAppLoadedDelegate OnAppLoadedEvent;


        /// <summary>
        /// 资源根目录
        /// </summary>
        public string ImageRootPath = Path.Combine(Application.StartupPath, "..", "..", "Images") + Path.DirectorySeparatorChar;

        /// <summary>
        /// Set to Playing when PlayMp3 starts, to Played once the player reports stopped, and to
        /// Pause by the play/pause button.
        /// </summary>
        private AudioPlayState _AudioState;

        /// <summary>
        /// Pages returned by the last read of NextPages or PrevPages; ClearImages disposes them at
        /// the start of the next read of either property.
        /// </summary>
        private List<Page> _CurrentPages = new List<Page>();

        /// <summary>
        /// Raised after the user confirms exit, just before Application.Exit.
        /// </summary>
        public event OnAppExitDelegate AppExitEventHandler;


        /// <summary>
        /// 加载所有的课本资源
        /// </summary>
        private Dictionary<string, IList<BookResource>> _AllBookResource;

        /// <summary>
        /// 构造函数，初始化打开应用程序的常规设置
        /// </summary>
        public FrmMain()
        {
            // InitializeComponent must run first, because InitSetting sets properties on the
            // controls it creates.
            InitializeComponent();

            InitSetting();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the controls and settings exist before the
        /// ids are stored. bookId is matched against every resource in frmMain_Load; historyId and
        /// postUrl feed PostStudyRecord.
        /// </summary>
        public FrmMain(string bookId, string historyId, string postUrl)
            : this()
        {
            _InitBookId = bookId;
            _historyId = historyId;
            _postUrl = postUrl;

        }
        /// <summary>
        /// 当前课本样例数据
        /// </summary>
        private Book currentBook;

        /// <summary>
        /// Unit passed to FrmSelectUnits and FrmSinglePage; it is reset to the book's first unit
        /// whenever a book is loaded.
        /// </summary>
        private Unit currentUnit;
        /// <summary>
        /// Page shown in the left box. PrevPages steps back from it, and every paging and selection
        /// handler rewrites it together with rightPage.
        /// </summary>
        private Page leftPage;

        /// <summary>
        /// Page shown in the right box; NextPages steps forward from it.
        /// </summary>
        private Page rightPage;

        /// <summary>
        /// 是否显示所有热点区域
        /// </summary>
        private bool showAllHotArea;

        private int lastPageNo;

        /// <summary>
        /// Null or empty means the first 英语 book is opened.
        /// </summary>
        private string _InitBookId;

        /// <summary>
        /// Empty or negative makes PostStudyRecord return without posting; a non-numeric value
        /// throws inside its try block and is logged.
        /// </summary>
        private string _historyId;

        private string _postUrl;

        /// <summary>
        /// 窗体是否加载完毕
        /// </summary>
        private bool isFormLoaded;

        /// <summary>
        /// Its ImageFilePath is passed to every Page.GetData call, and its AudioFilePath is the
        /// package that hot-area mp3s are read from.
        /// </summary>
        private BookResource _CurrentBookResource;

        /// <summary>
        /// Created on the first double-click on a page and recreated only after it has been
        /// disposed.
        /// </summary>
        private FrmSinglePage singlePage;

        /// <summary>
        /// Static, so it is shared by all instances. It stays empty until an add post returns a
        /// recordId; after that AddClickCount stops posting and PostStudyRecord sends updates
        /// instead.
        /// </summary>
        private static string _recordId=string.Empty;

        private static object threadLocker = new object();

        public void LoadShowAllTipStatus()
        {
            // The image shown so far is released, with its file, before the other is loaded.
            if (btnShowAllTips.Image != null) btnShowAllTips.Image.Dispose();
            // The button image follows the flag: true loads the kedianUnchk bitmap and false loads
            // kedianChk, both from ImageRootPath, which is an Images folder two levels above the
            // startup folder.
            if (showAllHotArea)
            {
                btnShowAllTips.Image = Image.FromFile(ImageRootPath + "kedianUnchk_Normal.bmp");

            }
            else
            {
                btnShowAllTips.Image = Image.FromFile(ImageRootPath + "kedianChk_Normal.bmp");
            }

        }

        /// <summary>
        /// 加载课本内容
        /// </summary>
        private void LoadBook(Page page, System.Drawing.Image img, ScalablePictureBox ctrlBookPictureBox)
        {
            // The box gets the book currently open along with the page; every caller fetches the
            // image with Page.GetData from the current resource's image file.
            ctrlBookPictureBox.currentBook = currentBook;
            ctrlBookPictureBox.LoadBook(page, img);
        }

        private void LoadBookDef()
        {
            // Reads one fixed book.xml under the resource path. Unlike FilterInvalidUnit, this
            // removes the first unit without any check, so a book with no units throws here.
            currentBook = Util.GetBook(Program.GlobalVar.DirStructure.ResourcePath + "\\books\\Resource\\Books\\3c7e9e68-4f61-4b2f-9293-83e78d2233d0\\book.xml");

            //删除位于最前的“书本封面”这些页面
            currentBook.Units.RemoveAt(0);

        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            // The form stays hidden while resources load and is hidden again at the end, after
            // OnAppLoadedEvent has fired.
            Hide();

            //1.读入资源
            LoadAllBooksResource();

            // The break leaves only the inner loop, so the other subjects are still scanned; if
            // another subject holds the same id, that later match replaces the earlier one.
            if (!string.IsNullOrEmpty(_InitBookId))
            {
                foreach (var subject in _AllBookResource)
                {
                    foreach (var resource in subject.Value)
                    {
                        if (resource.BookDef.BookID == _InitBookId)
                        {
                            _CurrentBookResource = resource;
                            break;
                        }
                    }
                }

                // No match in any subject throws out of the Load handler.
                if (_CurrentBookResource == null)
                    throw new Exception(string.Format("资源目录中没有id为{0}的课本资源", _InitBookId));
            }
            else
            {
                // Without an id, the first book in the 英语 subject folder is used. A missing folder
                // throws KeyNotFoundException, and an empty list throws
                // ArgumentOutOfRangeException.
                _CurrentBookResource = _AllBookResource["英语"][0];
            }

            ctrlLeftBookPicBox.ShowAllHotArea = false;

            ctrlLeftBookPicBox.IsShowZoomTag = true;
            ctrlLeftBookPicBox.ZoomImageLocation = ZoomTagLocation.LeftTop;
            // Both boxes share the same double-click and hot-area handlers; the double-click
            // handler tells the sides apart by sender. The zoom tag sits at the top left here and
            // at the top right on the right box.
            ctrlLeftBookPicBox.OnPicBoxDoubleClicked += BookPicBox_OnPicBoxDoubleClicked;
            ctrlLeftBookPicBox.OnHotAreaClicked += BookPicBox_OnHotAreaClicked;


            ctlRightPic.ShowAllHotArea = false;
            ctlRightPic.OnHotAreaClicked += BookPicBox_OnHotAreaClicked;
            ctlRightPic.IsShowZoomTag = true;
            ctlRightPic.ZoomImageLocation = ZoomTagLocation.RightTop;
            ctlRightPic.OnPicBoxDoubleClicked += BookPicBox_OnPicBoxDoubleClicked;

            //默认加载第一页

            currentBook = _CurrentBookResource.BookDef;
            // Opens on the first unit's first two pages; a first unit with fewer than two pages
            // throws.
            currentUnit = currentBook.Units[0];

            leftPage = currentUnit.Pages[0];
            rightPage = currentUnit.Pages[1];

            // Boxes are sized from the left page image's aspect ratio before either box receives
            // its image.
            AdjustContentSize(leftPage.GetData(_CurrentBookResource.ImageFilePath));
            LoadBook(leftPage, leftPage.GetData(_CurrentBookResource.ImageFilePath), ctrlLeftBookPicBox);

            LoadBook(rightPage, rightPage.GetData(_CurrentBookResource.ImageFilePath), ctlRightPic);

           plMiddleBook.Visible = true;

            // Raised only when a subscriber exists.
            if (OnAppLoadedEvent != null)
            {
                OnAppLoadedEvent();
            }

            // The show-all toggle starts off, and the button image is set to match.
            showAllHotArea = false;
            LoadShowAllTipStatus();


            // Set only after leftPage, rightPage and the resource exist, because
            // FrmMain_SizeChanged reads them once this is true.
            isFormLoaded = true;

            // The click list and the total are static, and the total is computed here from the
            // book loaded at startup; selecting another book later does not recompute it.
            _hasClickedTCRID = new List<string>();
            _allTcrIDCount = GetAllHotAreaCount();


            Hide();

        }

        /// <summary>
        /// 加载所有的课本资源
        /// </summary>
        private void LoadAllBooksResource()
        {
            // Expected layout is books\<subject>\<grade>. Each subject folder name becomes a key,
            // and folder names within one directory are distinct, so Add meets no duplicates.
            string bookRootDir = Program.GlobalVar.DirStructure.ResourcePath + "\\books";
            //1.书籍存放在- （--根-books--）科目--年级;
            string[] subjects = Directory.GetDirectories(bookRootDir);
            _AllBookResource = new Dictionary<string, IList<BookResource>>();
            foreach (var subject in subjects)
            {
                string subjectName = System.IO.Path.GetFileName(subject);

                IList<BookResource> bookResource = GetSubjectBookResource(subject, subjectName);
                _AllBookResource.Add(subjectName, bookResource);

            }
        }

        /// <summary>
        /// Builds one BookResource for each grade folder that has at least one file and exactly one
        /// subfolder; other grade folders are skipped silently.
        /// </summary>
        private IList<BookResource> GetSubjectBookResource(string subjectDir, string subjectName)
        {
            IList<BookResource> bookResources = new List<BookResource>();
            var dirs = Directory.GetDirectories(subjectDir);
            foreach (var dir in dirs)
            {
                BookResource res = new BookResource();
                res.Subject = subjectName;
                res.Grade = System.IO.Path.GetFileName(dir);

                //音频文件
                string[] files = Directory.GetFiles(dir);
                // A grade folder with no files is skipped.
                if (files.Length == 0)
                    continue;

                // The first listed file is taken as the audio package, whatever its name or
                // extension.
                res.AudioFilePath = files[0];

                //书籍配置目录
                string[] bookDirs = Directory.GetDirectories(dir);
                // Exactly one book-definition subfolder is required; zero or several means the
                // grade is skipped.
                if (bookDirs.Length == 0 || bookDirs.Length > 1)
                    continue;

                //只有一个目录
                string[] bookResDefFiles = Directory.GetFiles(bookDirs[0]);
                // Extensions are compared case-sensitively, so ".XML" matches neither branch. When
                // several files share an extension, the last one listed wins.
                foreach (var bookDefFile in bookResDefFiles)
                {
                    if (System.IO.Path.GetExtension(bookDefFile) == ".xml")
                    {
                        //book文件
                        res.BookDefFile = bookDefFile;
                    }
                    else if (System.IO.Path.GetExtension(bookDefFile) == ".data")
                    {
                        //图像文件
                        res.ImageFilePath = bookDefFile;
                    }
                }

                // Parsed once the folder's .xml is known, whatever order the files are listed in.
                var book = BookUtil.GetBook(res.BookDefFile);
                // May drop the first unit, so Units[0] used elsewhere refers to the first unit
                // that survived filtering.
                FilterInvalidUnit(ref book);
                res.BookDef = book;

                bookResources.Add(res);

            }
            return bookResources;
        }

        /// <summary>
        /// Same page setup as the load path, plus AnimateWindow on this form with a 400 ms duration
        /// before the middle strip is shown.
        /// </summary>
        private void LoadCurrentBookResource()
        {
            currentBook = _CurrentBookResource.BookDef;
            currentUnit = currentBook.Units[0];
            leftPage = currentUnit.Pages[0];
            rightPage = currentUnit.Pages[1];

            AdjustContentSize(leftPage.GetData(_CurrentBookResource.ImageFilePath));
            LoadBook(leftPage
                , currentUnit.Pages[0].GetData(_CurrentBookResource.ImageFilePath), ctrlLeftBookPicBox);

            LoadBook(rightPage
                , currentUnit.Pages[1].GetData(_CurrentBookResource.ImageFilePath), ctlRightPic);

            AnimateWindow(this.Handle, 400, 131088);
            plMiddleBook.Visible = true;

            if (OnAppLoadedEvent != null)
                OnAppLoadedEvent();
        }

        /// <summary>
        /// Runs on the UI thread through loader_OnBookResourceLoaded's BeginInvoke. It sets both
        /// currentBook and _CurrentBookResource before any page image is read.
        /// </summary>
        private void OnBookResourceLoaded(BookResource bookResource)
        {
            currentBook = bookResource.BookDef;
            _CurrentBookResource = bookResource;
            currentUnit = currentBook.Units[0];
            leftPage = currentUnit.Pages[0];
            rightPage = currentUnit.Pages[1];

            AdjustContentSize(leftPage.GetData(_CurrentBookResource.ImageFilePath));
            LoadBook(leftPage, leftPage.GetData(_CurrentBookResource.ImageFilePath), ctrlLeftBookPicBox);

            LoadBook(rightPage, rightPage.GetData(_CurrentBookResource.ImageFilePath), ctlRightPic);
            AnimateWindow(this.Handle, 400, 131088);
            plMiddleBook.Visible = true;

            if (OnAppLoadedEvent != null)
            {
                OnAppLoadedEvent();
            }
        }

        /// <summary>
        /// 根据尺寸调整为最大尺寸，先调整为左侧
        /// </summary>
        private void AdjustContentSize(Image img)
        {
            //图片本身宽高比-根据高度等比缩放

            int xPerfectOffset = 0;
            // Worked example: with pDisplay at 1024x700, the box height becomes 690. For a
            // 600x1000 image the width is floor(0.6*690)=414. The left box X is 512-414-35=63, the
            // right box X is 512+35=547, and the 70-wide middle strip sits at X 477, Y 6, with
            // height 688. The two boxes therefore abut the strip on each side.
            int yPerfectOffset = 5;

            double height = ctrlLeftBookPicBox.Height = pDisplay.Height - 10;
            ctrlLeftBookPicBox.Width = (int)Math.Floor(((double)img.Width / (double)img.Height) * ctrlLeftBookPicBox.Height);
            ctrlLeftBookPicBox.Location = new System.Drawing.Point(pDisplay.Width / 2 - ctrlLeftBookPicBox.Width - plMiddleBook.Width / 2 - xPerfectOffset, yPerfectOffset);

            ctlRightPic.Height = ctrlLeftBookPicBox.Height;
            ctlRightPic.Width = ctrlLeftBookPicBox.Width;
            ctlRightPic.Location = new System.Drawing.Point(pDisplay.Width / 2 + plMiddleBook.Width / 2 - xPerfectOffset,
            yPerfectOffset);

            plMiddleBook.Height = ctrlLeftBookPicBox.Height - 2;
            plMiddleBook.Location = new System.Drawing.Point(pDisplay.Width / 2 - plMiddleBook.Width / 2 - xPerfectOffset, yPerfectOffset + 1);

        }

        /// <summary>
        /// BeginInvoke queues OnBookResourceLoaded on the UI thread and returns without waiting, so
        /// this can be called from a loader thread.
        /// </summary>
        private void loader_OnBookResourceLoaded(BookResource bookResource)
        {
            object[] param;
            param = new object[] { bookResource };
            BeginInvoke(new BookResourceLoadedDelegate(OnBookResourceLoaded), param);
        }



        /// <summary>
        /// 过滤掉无效的Unit
        /// </summary>
        /// <param name="book"></param>
        private void FilterInvalidUnit(ref Book book)
        {
            // Only the first unit is checked, and only once. It is dropped when its first page's
            // PageNo doesn't parse as an int (for example "i"). An empty Units or Pages list
            // throws.
            if (!IsInt(book.Units[0].Pages[0].PageNo))
                book.Units.RemoveAt(0);
        }

        /// <summary>
        /// Returns false when int.Parse throws, including for null. "12" and " 12 " give true,
        /// because surrounding whitespace is allowed; "1.5" gives false.
        /// </summary>
        private bool IsInt(string idx)
        {
            try
            {
                int.Parse(idx);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }



        private void LoadSelectBookForm()
        {

        }



        /// <summary>
        /// The hot area id is parsed as the index into the audio package. The extracted file is
        /// named BookID_hotAreaId.mp3 under TempDir, so later clicks on the same area reuse it. A
        /// non-numeric id throws FormatException, which is logged.
        /// </summary>
        private void BookPicBox_OnHotAreaClicked(Page page, string hotAreaId)
        {
            StringBuilder audioFile = new StringBuilder(_CurrentBookResource.AudioFilePath);
            StringBuilder tarFile = new StringBuilder(PointReadConstant.TempDir + _CurrentBookResource.BookDef.BookID + "_" + hotAreaId + ".mp3");
            try
            {
                if (!File.Exists((tarFile.ToString())))
                {
                    ReadMp3ByIndex(audioFile.ToString(), int.Parse(hotAreaId), tarFile.ToString());
                }
                // PlayMp3 blocks until playback stops or pauses, so AddClickCount runs only after
                // that, and is skipped if extraction or playback threw.
                PlayMp3(tarFile.ToString()); AddClickCount(hotAreaId);
            }
            catch (Exception ex)
            {
                //写日志
                Log.Error(string.Format("尝试播放点读资源异常错误{0}:{1}", ex.Message, ex.StackTrace));
            }
        }



        /// <summary>
        /// Waits in 3 ms steps while pumping messages with DoEvents, so other UI handlers run
        /// inside this loop. The pause button ends the loop with the state left at Pause, and
        /// another hot-area click starts a nested PlayMp3.
        /// </summary>
        private void PlayMp3(string file)
        {
            axWindowsMediaPlayer1.URL = file;
            _AudioState = AudioPlayState.Playing;
            axWindowsMediaPlayer1.Ctlcontrols.play();

            while (axWindowsMediaPlayer1.playState != WMPLib.WMPPlayState.wmppsStopped && axWindowsMediaPlayer1.playState != WMPLib.WMPPlayState.wmppsPaused)
            {
                System.Threading.Thread.Sleep(3);
                Application.DoEvents();

            }

            if (axWindowsMediaPlayer1.playState == WMPLib.WMPPlayState.wmppsStopped)
            {
                _AudioState = AudioPlayState.Played;
            }
        }

        /// <summary>
        /// Unlike PlayMp3, the wait lasts only while the player reports Playing; the state becomes
        /// Played only if the player reports stopped afterwards.
        /// </summary>
        private void ResumePlayMp3()
        {
            axWindowsMediaPlayer1.Ctlcontrols.play();

            while (axWindowsMediaPlayer1.playState == WMPLib.WMPPlayState.wmppsPlaying)
            {
                System.Threading.Thread.Sleep(3);
                Application.DoEvents();
            }

            if (axWindowsMediaPlayer1.playState == WMPLib.WMPPlayState.wmppsStopped)
            {
                _AudioState = AudioPlayState.Played;
            }
        }

        /// <summary>
        /// Any playing audio is stopped before the single-page view opens on the page held by the
        /// double-clicked box.
        /// </summary>
        private void BookPicBox_OnPicBoxDoubleClicked(object sender, EventArgs e)
        {
            axWindowsMediaPlayer1.Ctlcontrols.stop();

            // One FrmSinglePage, with its handlers, is reused until it is disposed.
            if (singlePage == null || singlePage.IsDisposed)
            {
                singlePage = new FrmSinglePage(this);
                singlePage.OnSinglePageClosedEvent += singlePage_OnSinglePageClosedEvent;
                singlePage.OnHotAreaClicked += singlePage_OnHotAreaClicked;
            }
            singlePage.ZoomRate = 0;
            singlePage.currentBook = currentBook;
            singlePage.currentUnit = currentUnit;
            singlePage.CurrentBookResource = _CurrentBookResource;
            singlePage.CurrentPage = ((ScalablePictureBox)sender).currentPage;
            singlePage.Size = new Size(1024, Screen.PrimaryScreen.WorkingArea.Height);
            singlePage.StartPosition = FormStartPosition.CenterScreen;
            singlePage.Location = new System.Drawing.Point(0, 0);

            // Paging and unit selection stay disabled until singlePage_OnSinglePageClosedEvent
            // re-enables them.
            bnPreviousPage.IsEnabled = false;
            btnNextPage.IsEnabled = false;
            btnSelectBook.IsEnabled = false;

            // Only the double-click handler for the side last opened stays subscribed.
            singlePagePicbox.OnPicBoxDoubleClicked -= singlePagePicbox_OnPicBoxDoubleClicked;
            singlePagePicbox.OnPicBoxDoubleClicked -= singlePagePicbox_OnPicBoxDoubleClicked1;
            // The left and right boxes open the single page with different Show arguments and
            // different double-click handlers; the current show-all flag is copied in both cases.
            if (sender == ctrlLeftBookPicBox)
            {
                singlePagePicbox.OnPicBoxDoubleClicked += singlePagePicbox_OnPicBoxDoubleClicked;
                singlePage.ShowAllHotTipTips = showAllHotArea;
                singlePage.Show(131081);
            }
            else
            {
                singlePagePicbox.OnPicBoxDoubleClicked += singlePagePicbox_OnPicBoxDoubleClicked1;
                singlePage.ShowAllHotTipTips = showAllHotArea;
                singlePage.Show(131082);
            }

        }

        /// <summary>
        /// Raised when the single-page form closes: audio stops and the buttons disabled on opening
        /// are enabled again.
        /// </summary>
        void singlePage_OnSinglePageClosedEvent()
        {
            axWindowsMediaPlayer1.Ctlcontrols.stop();
            bnPreviousPage.IsEnabled = true;
            btnNextPage.IsEnabled = true;
            btnSelectBook.IsEnabled = true;


        }

        /// <summary>
        /// When playback succeeded, AddClickCount already ran inside this call, so the second call
        /// finds the id listed and does nothing. It adds the id only when extraction or playback
        /// threw.
        /// </summary>
        void singlePage_OnHotAreaClicked(Page page, string hotAreaId)
        {
            BookPicBox_OnHotAreaClicked(page, hotAreaId);
            //统计学习记录
            AddClickCount(hotAreaId);
        }

        /// <summary>
        /// The left-side handler animates the single-page window for 1000 ms; the right-side
        /// handler closes it.
        /// </summary>
        private void singlePagePicbox_OnPicBoxDoubleClicked(object sender, EventArgs e)
        {
            AnimateWindow(singlePage.Handle, 1000, 589830);
        }

        private void singlePagePicbox_OnPicBoxDoubleClicked1(object sender, EventArgs e)
        {
            singlePage.Close();
        }
        private void btnSelectBook_Click(object sender, EventArgs e)
        {
            FrmSelectUnits frmSelectUnits = new FrmSelectUnits(currentBook, null, currentUnit);
            frmSelectUnits.OnSelectedUnit += new SelectedUnitDelegate(frmSelectUnits_OnSelectedUnit);
            frmSelectUnits.Show(this);
        }

        /// <summary>
        /// With two pages, they fill the left and right boxes. With only a left page, the old right
        /// page moves left and the chosen page goes right: for left A, right B and choice C, the
        /// left box shows B and the right box shows C. The swap follows the loads because the
        /// right-box load reads the old rightPage.
        /// </summary>
        private void frmSelectUnits_OnSelectedUnit(Page left, Page right)
        {
            if (right != null)
            {
                leftPage = left;
                rightPage = right;
                LoadBook(rightPage, right.GetData(_CurrentBookResource.ImageFilePath), ctlRightPic);
                LoadBook(leftPage, left.GetData(_CurrentBookResource.ImageFilePath), ctrlLeftBookPicBox);
            }
            else
            {
                LoadBook(left, left.GetData(_CurrentBookResource.ImageFilePath), ctlRightPic);
                LoadBook(rightPage, rightPage.GetData(_CurrentBookResource.ImageFilePath), ctrlLeftBookPicBox);
                leftPage = rightPage;
                rightPage = left;

            }

            btnSelectBook.IsEnabled = true;
        }

        /// <summary>
        /// Reading this disposes the pages from the previous read. It then returns up to two pages
        /// following rightPage, in reading order, and an empty list at the end of the book.
        /// </summary>
        private List<Page> NextPages
        {
            get
            {
                ClearImages();
                List<Page> pages = new List<Page>();
                var page = Util.GetNextPage(currentBook, rightPage);
                if (page == null)
                {
                    _CurrentPages = pages;
                    return pages;
                }
                pages.Add(page);
                Page page2 = Util.GetNextPage(currentBook, page);
                if (page2 != null)
                {
                    pages.Add(page2);
                }
                _CurrentPages = pages;
                return pages;
            }
        }

        private void ClearImages()
        {
            if (_CurrentPages.Count > 0)
            {
                foreach (Page page in _CurrentPages)
                {
                    page.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns up to two pages before leftPage in reading order: with leftPage 5, the result is
        /// [3, 4], because the earlier page is inserted at the front.
        /// </summary>
        private List<Page> PrevPages
        {
            get
            {
                ClearImages();

                List<Page> pages = new List<Page>();
                var page = Util.GetPrevPage(currentBook, leftPage);
                if (page == null)
                {
                    _CurrentPages = pages;
                    return pages;
                }
                pages.Add(page);
                Page page2 = Util.GetPrevPage(currentBook, page);
                if (page2 != null)
                {
                    pages.Insert(0, page2);
                }

                _CurrentPages = pages;
                return pages;

            }
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void bnPreviousPage_Click(object sender, EventArgs e)
        {
            var pages = PrevPages;

            if (pages.Count > 0)
            {
                if (pages.Count == 1)
                {
                    LoadBook(ctrlLeftBookPicBox.currentPage, ctrlLeftBookPicBox.currentPage.GetData(_CurrentBookResource.ImageFilePath), ctlRightPic);
                    LoadBook(pages[0], pages[0].GetData(_CurrentBookResource.ImageFilePath), ctrlLeftBookPicBox);
                    rightPage = leftPage;
                    leftPage = pages[0];
                }
                else
                {
                    LoadBook(pages[0], pages[0].GetData(_CurrentBookResource.ImageFilePath), ctrlLeftBookPicBox);
                    LoadBook(pages[1], pages[1].GetData(_CurrentBookResource.ImageFilePath), ctlRightPic);
                    rightPage = pages[1];
                    leftPage = pages[0];
                }


            }

        }

        /// <summary>
        /// Keeps four things in step: the flag, the button image, both page boxes, and the
        /// single-page form if one was created.
        /// </summary>
        private void btnShowAllTips_Click(object sender, EventArgs e)
        {
            showAllHotArea = !showAllHotArea;
            LoadShowAllTipStatus();
            ctrlLeftBookPicBox.ShowAllHotArea = showAllHotArea;
            ctlRightPic.ShowAllHotArea = showAllHotArea;
            if (singlePage != null)
            {
                singlePage.ShowAllHotTipTips = showAllHotArea;
            }
        }

        /// <summary>
        /// Entering the flat, transparent tips button moves focus to the previous-page button.
        /// </summary>
        private void btnShowAllTips_Enter(object sender, EventArgs e)
        {
            bnPreviousPage.Focus();
        }

        private void btnGoHome_Enter(object sender, EventArgs e)
        {
            bnPreviousPage.Focus();
        }

        private void btnExit_Enter(object sender, EventArgs e)
        {
            bnPreviousPage.Focus();
        }

        /// <summary>
        /// 播放或暂停
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPlayPause_Click(object sender, EventArgs e)
        {
        }

        private void button1_Click(object sender, EventArgs e)
        {
            //弹出选择课本。
            FrmSelectBook frm = new FrmSelectBook(_AllBookResource, currentBook);
            frm.OnSelectedBook += new SelectedBookDelegate(frmSelectBook_OnSelectedBook);
            frm.ShowDialog(this);
        }

        /// <summary>
        /// Resets to the chosen book's first unit. ResizeFitMiddlePanel is used here in place of
        /// AdjustContentSize, so the boxes keep their size and only the strip is refitted.
        /// </summary>
        private void frmSelectBook_OnSelectedBook(BookResource bookResource)
        {
            currentBook = bookResource.BookDef;
            currentUnit = bookResource.BookDef.Units[0];
            _CurrentBookResource = bookResource;

            // A first unit of two or more pages supplies both pages.
            if (currentUnit.Pages.Count >= 2)
            {
                leftPage = currentUnit.Pages[0];
                rightPage = currentUnit.Pages[1];
                LoadBook(leftPage, leftPage.GetData(_CurrentBookResource.ImageFilePath), ctrlLeftBookPicBox);
                LoadBook(rightPage, rightPage.GetData(_CurrentBookResource.ImageFilePath), ctlRightPic);

                ResizeFitMiddlePanel();
            }
            else//根据标准目录生成的JOSN数据，只有四个单元，每个单元有一个页面，由于页面顺序和U盘的数据页面顺序不一样需要特别处理
            {
                // With a single page in the first unit, the right page is taken from the second
                // unit; a book with only one unit throws here.
                leftPage = currentUnit.Pages[0];
                rightPage = bookResource.BookDef.Units[1].Pages[0];
                LoadBook(leftPage, leftPage.GetData(_CurrentBookResource.ImageFilePath), ctrlLeftBookPicBox);
                LoadBook(rightPage, rightPage.GetData(_CurrentBookResource.ImageFilePath), ctlRightPic);

                ResizeFitMiddlePanel();
            }

            btnSelectUnits.IsEnabled = true;
        }

        /// <summary>
        /// Worked example: for a 414x690 box and a 1000x1000 image, zoomR is min(0.414, 0.69)=0.414
        /// and zoomHeight is 414. The strip moves to box Y plus (690-414)/2=138 and gets height
        /// 415, matching an image scaled uniformly and centered vertically. A box without an image
        /// throws.
        /// </summary>
        private void ResizeFitMiddlePanel()
        {
            //调整正中间的黑色状态条高度问题

            double zoomR = Math.Min((double)ctrlLeftBookPicBox.Width / (double)ctrlLeftBookPicBox.PictureBox.Image.Width
                , (double)ctrlLeftBookPicBox.Height / (double)ctrlLeftBookPicBox.PictureBox.Image.Height);
            double zoomHeight = ctrlLeftBookPicBox.PictureBox.Image.Height * zoomR;
            plMiddleBook.Location = new System.Drawing.Point(plMiddleBook.Location.X, ctrlLeftBookPicBox.Location.Y + (ctrlLeftBookPicBox.Height - (int)Math.Floor(zoomHeight)) / 2);
            plMiddleBook.Height = (int)Math.Floor(zoomHeight) + 1;
        }

        /// <summary>
        /// Playing pauses, Paused resumes through ResumePlayMp3, and any other player state does
        /// nothing.
        /// </summary>
        private void btnPlayOrPause_Click(object sender, EventArgs e)
        {
            if (axWindowsMediaPlayer1.playState == WMPLib.WMPPlayState.wmppsPlaying)
            {
                axWindowsMediaPlayer1.Ctlcontrols.pause();
                _AudioState = AudioPlayState.Pause;
            }
            else if (axWindowsMediaPlayer1.playState == WMPLib.WMPPlayState.wmppsPaused)
            {
                ResumePlayMp3();
            }
        }

        /// <summary>
        /// Audio is stopped only when there is an earlier page to move to. For left 2 and right 3
        /// with only page 1 before them, the right box shows 2 and the left shows 1, and the fields
        /// become left 1, right 2.
        /// </summary>
        private void bnPreviousPage_Click_1(object sender, EventArgs e)
        {

            var pages = PrevPages;

            if (pages.Count > 0)
            {
                axWindowsMediaPlayer1.Ctlcontrols.stop();
                if (pages.Count == 1)
                {
                    // The page still on the left moves right before the left box gets the new page.
                    LoadBook(ctrlLeftBookPicBox.currentPage, ctrlLeftBookPicBox.currentPage.GetData(_CurrentBookResource.ImageFilePath), ctlRightPic);
                    LoadBook(pages[0], pages[0].GetData(_CurrentBookResource.ImageFilePath), ctrlLeftBookPicBox);
                    rightPage = leftPage;
                    leftPage = pages[0];
                }
                else
                {
                    LoadBook(pages[0], pages[0].GetData(_CurrentBookResource.ImageFilePath), ctrlLeftBookPicBox);
                    LoadBook(pages[1], pages[1].GetData(_CurrentBookResource.ImageFilePath), ctlRightPic);
                    rightPage = pages[1];
                    leftPage = pages[0];
                }

                btnNextPage.Cursor = Cursors.Hand;
            }

            // The cursor marks whether more paging is possible: Default once no page precedes
            // leftPage, and Hand on the next button after any successful step back.
            if (Util.GetPrevPage(currentBook, leftPage) == null)
            {
                bnPreviousPage.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// For left A and right B with one following page C, the left box shows B and the right
        /// shows C, and the next cursor goes to Default. With two following pages, both boxes are
        /// replaced.
        /// </summary>
        private void btnNextPage_Click(object sender, EventArgs e)
        {
            var pages = NextPages;

            if (pages.Count > 0)
            {
                axWindowsMediaPlayer1.Ctlcontrols.stop();
                if (pages.Count == 1)
                {
                    LoadBook(pages[0], pages[0].GetData(_CurrentBookResource.ImageFilePath), ctlRightPic);
                    LoadBook(rightPage, rightPage.GetData(_CurrentBookResource.ImageFilePath), ctrlLeftBookPicBox);
                    leftPage = rightPage;
                    rightPage = pages[0];
                    btnNextPage.Cursor = Cursors.Default;
                }
                else
                {
                    LoadBook(pages[0], pages[0].GetData(_CurrentBookResource.ImageFilePath), ctrlLeftBookPicBox);
                    LoadBook(pages[1], pages[1].GetData(_CurrentBookResource.ImageFilePath), ctlRightPic);
                    rightPage = pages[1];
                    leftPage = pages[0];
                }

                bnPreviousPage.Cursor = Cursors.Hand;
            }

            // Also covers the case where a two-page step landed exactly on the last page.
            if (Util.GetNextPage(currentBook, rightPage) == null)
            {
                btnNextPage.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The button stays disabled while the modeless unit picker is open. It is enabled again
        /// when the picker closes or a unit is selected.
        /// </summary>
        private void btnSelectBook_Click_1(object sender, EventArgs e)
        {
            btnSelectBook.IsEnabled = false;
            FrmSelectUnits frmSelectUnits = new FrmSelectUnits(currentBook, null, currentUnit);
            frmSelectUnits.OnSelectedUnit += new SelectedUnitDelegate(frmSelectUnits_OnSelectedUnit);
            frmSelectUnits.Closed += frmSelectUnits_Closed;
            frmSelectUnits.Show(this);
        }

        void frmSelectUnits_Closed(object sender, EventArgs e)
        {
            btnSelectBook.IsEnabled = true;
        }

        private void btnExit_Click_1(object sender, EventArgs e)
        {
            Exit();

        }

        private bool _ConfirmExit;

        /// <summary>
        /// _ConfirmExit is set before Application.Exit, so FrmMain_FormClosing, while subscribed,
        /// returns without asking a second time.
        /// </summary>
        private void Exit()
        {
            DialogResult r = MessageBox.Show(this, "确定要退出吗？", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (r == DialogResult.Yes)
            {
                _ConfirmExit = true;
                if (AppExitEventHandler != null)
                {
                    AppExitEventHandler();
                }
                Application.Exit();
            }
        }

        /// <summary>
        /// Opens the book picker modally and disables btnSelectBook until the picker closes.
        /// </summary>
        private void btnSelectUnits_Click(object sender, EventArgs e)
        {
            btnSelectBook.IsEnabled = false;
            FrmSelectBook frmSelectBook = new FrmSelectBook(_AllBookResource, currentBook);
            frmSelectBook.OnSelectedBook += new SelectedBookDelegate(frmSelectBook_OnSelectedBook);
            frmSelectBook.Closed += frmSelectBook_Closed;
            frmSelectBook.ShowDialog(this);
        }

        void frmSelectBook_Closed(object sender, EventArgs e)
        {
            btnSelectBook.IsEnabled = true;
        }

        private void frmSelectBook_OnUnitSelectFormClosed()
        {
            btnSelectUnits.IsEnabled = true;
        }

        private void FrmMain_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// Answering No cancels the close. InitSetting unsubscribes this handler, so the designer's
        /// wiring has no effect after construction.
        /// </summary>
        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_ConfirmExit) return;
            DialogResult r = MessageBox.Show(this, "确定要退出吗？", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (r == DialogResult.Yes)
            {
                _ConfirmExit = true;
                if (AppExitEventHandler != null)
                {
                    AppExitEventHandler();
                }
                Application.Exit();
            }
            else
                e.Cancel = true;
        }


        /// <summary>
        /// Starts at 777x451, placed manually at X -1000, which keeps it off to the left of the
        /// primary screen's origin. DoubleBuffered is turned off after the designer turned it on,
        /// and the book, unit and exit buttons are hidden.
        /// </summary>
        private void InitSetting()
        {
            Width = 777;
            Height = 451;
            plMiddleBook.Visible = true;
            btnSelectBook.Visible = false;
            btnExit.Visible = false;
            btnSelectUnits.Visible = false;

            DoubleBuffered = false;
            Location = new System.Drawing.Point(-1000, 0);
            this.FormClosing -= FrmMain_FormClosing;
            StartPosition = FormStartPosition.Manual;

            // The form opens on the first pages, so the previous cursor starts as Default and the
            // next cursor as Hand.
            bnPreviousPage.Cursor = Cursors.Default;
            btnNextPage.Cursor = Cursors.Hand;
        }

        /// <summary>
        /// The isFormLoaded guard matters because InitSetting resizes the form before load, while
        /// leftPage is still null.
        /// </summary>
        private void FrmMain_SizeChanged(object sender, EventArgs e)
        {
            if (isFormLoaded)
            {
                AdjustContentSize(leftPage.GetData(_CurrentBookResource.ImageFilePath));
                LoadBook(leftPage, leftPage.GetData(_CurrentBookResource.ImageFilePath), ctrlLeftBookPicBox);

                LoadBook(rightPage, rightPage.GetData(_CurrentBookResource.ImageFilePath), ctlRightPic);
            }

        }

        /// <summary>
        /// Distinct TCRID total computed in frmMain_Load. If it is zero, a click gives 1/0.0 =
        /// Infinity, which passes the over-half test.
        /// </summary>
        private static int _allTcrIDCount;

        private static List<string> _hasClickedTCRID;

        /// <summary>
        /// 获取当前课本去重后的TCRID数量
        /// </summary>
        /// <returns></returns>
        private int GetAllHotAreaCount()
        {
            int count = 0;
            List<string> tcridCollection = new List<string>();
            foreach (var unit in currentBook.Units)
            {
                foreach (var page in unit.Pages)
                {
                    foreach (var hotArea in page.HotAreas)
                    {
                        if (!tcridCollection.Contains(hotArea.TCRID))
                        {
                            tcridCollection.Add(hotArea.TCRID);
                            count++;
                        }

                    }

                }
            }

            return count;

        }

        /// <summary>
        /// Two custom messages are handled: one stops the player and one posts the study record.
        /// Every message, these included, is still passed to base.WndProc.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == PointReadMessage.WMStopPlayer)
            {
                axWindowsMediaPlayer1.Ctlcontrols.stop();
            }
            if (m.Msg == PointReadMessage.WMPostStudyRecord)
            {
                PostStudyRecord();
            }

            base.WndProc(ref m);
        }


        /// <summary>
        /// Only a new id raises the count. With a total of 10, the fifth id gives 50, which is not
        /// over 50; the sixth gives 60 and posts. Posting happens only while _recordId is empty, so
        /// each further new id retries the add until one returns a record id.
        /// </summary>
        private void AddClickCount(string hotAreaId)
        {
            if (!_hasClickedTCRID.Contains(hotAreaId))
            {
                _hasClickedTCRID.Add(hotAreaId);
                double degree = ((double)_hasClickedTCRID.Count / (double)_allTcrIDCount) * 100;
                if (degree > 50)
                {
                    if (string.IsNullOrEmpty(_recordId))
                        PostStudyRecord();
                }
            }
        }

        /// <summary>
        /// degree is the percentage of distinct ids clicked, and scores is their raw count.
        /// </summary>
        private void PostStudyRecord()
        {
            try
            {
                if (string.IsNullOrEmpty(_historyId) || int.Parse(_historyId) < 0) return;
                double degree = ((double)_hasClickedTCRID.Count / (double)_allTcrIDCount) * 100;
                int score = _hasClickedTCRID.Count;
                Hashtable paramList = new Hashtable();
                IDictionary<string, string> urlParms = new Dictionary<string, string>();
                urlParms.Add("historyID", _historyId);
                urlParms.Add("moduleType", "PointRead");
                urlParms.Add("degree", degree.ToString());
                urlParms.Add("scores", score.ToString());
                urlParms.Add("detailRecordID", "0");

                paramList["postUrl"] = _postUrl;
                paramList["urlParms"] = urlParms;
                // The add post runs on the calling thread, so the returned recordId is stored
                // before this method returns and later calls take the update path. Updates run on
                // a new thread with paramList.
                if (string.IsNullOrEmpty(_recordId))
                {
                    urlParms.Add("datatype", "addStudyRecord");
                    PostStudyRecordHandle(_postUrl, urlParms);
                }
                else
                {
                    urlParms.Add("datatype", "updateStudyRecord");
                    urlParms.Add("recordId", _recordId);
                    Thread postRecordThread = new Thread(PostStudyRecordThread);
                    postRecordThread.Start(paramList);
                }
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("发送学习记录异常错误{0}:{1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// 发送学习记录新线程
        /// </summary>
        /// <param name="obj"></param>
        public void PostStudyRecordThread(object obj)
        {
            // threadLocker is static, so update posts from all instances run one at a time.
            // Failures are logged.
            lock (threadLocker)
            {

                try
                {
                    Hashtable paramList = obj as Hashtable;

                    string postUrl = paramList["postUrl"].ToString();
                    // The cast works because PostStudyRecord always stores a Dictionary under this
                    // key.
                    IDictionary<string, string> urlParms = paramList["urlParms"] as Dictionary<string, string>;
                    PostStudyRecordHandle(postUrl, urlParms);
                }
                catch (Exception ex)
                {
                    Log.Error(string.Format("发送学习记录异常错误{0}:{1}", ex.Message, ex.StackTrace));
                }
            }
        }


        /// <summary>
        /// The response must be a JSON object. Its recordId, when present, replaces the static
        /// _recordId, including when this runs on an update thread.
        /// </summary>
        private void PostStudyRecordHandle(string postUrl, IDictionary<string, string> urlParms)
        {
            WebUtils webUtils = new WebUtils();
            string strContent = webUtils.DoPost(postUrl, urlParms);
            Hashtable paramList = JsonConvert.DeserializeObject<System.Collections.Hashtable>(strContent);
            if (paramList["recordId"] != null)
            {
                _recordId = paramList["recordId"].ToString();
            }
        }
    }
}
