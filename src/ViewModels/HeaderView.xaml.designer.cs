namespace Evravel.ViewModels {
    /// <summary>
    /// HeaderView
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public class HeaderView : global::System.Windows.Controls.UserControl, global::System.Windows.Markup.IComponentConnector {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.Grid movie_DMSarea;
        internal System.Windows.Controls.Grid movie_DMS;
        internal System.Windows.Controls.Grid movie_DMSCenter;
        internal System.Windows.Controls.Grid movie_DMS_lineImage;
        internal System.Windows.Controls.Grid movie_DMSLeft_bg;
        internal System.Windows.Controls.Grid movie_DMSRight;
        internal System.Windows.Controls.Grid movie_DMSContests;
        internal System.Windows.Controls.Grid movie_DMSarea1;
        internal System.Windows.Controls.Image movieImage;
        internal System.Windows.Controls.Image MOVIE_w_img;
        internal System.Windows.Controls.Grid movieDMS_btArea;
        internal System.Windows.Controls.Grid menu_movie;
        internal System.Windows.Controls.Button btnSelectMovie;
        internal System.Windows.Controls.Grid menu_photo;
        internal System.Windows.Controls.Button btnSelectPhoto;
        internal System.Windows.Controls.Grid menu_music;
        internal System.Windows.Controls.Button btnSelectMusic;
        internal System.Windows.Controls.Grid menu_explorer;
        internal System.Windows.Controls.Button btnSelectExplorer;
        internal System.Windows.Controls.Grid movie_logoGrid;
        internal System.Windows.Controls.Grid movie_logo;
        internal System.Windows.Controls.Grid grid_movie_OnOff;
        internal System.Windows.Controls.Grid grid_movie_Online;
        internal System.Windows.Controls.TextBlock text_movie_Online;
        internal System.Windows.Controls.Image movie_icon_online;
        internal System.Windows.Controls.Grid grid_movie_Off;
        internal System.Windows.Controls.TextBlock text_movie_OffLine;
        internal System.Windows.Controls.Image movie_icon_off;
        internal System.Windows.Controls.Grid photo_DMSarea;
        internal System.Windows.Controls.Grid photo_DMS;
        internal System.Windows.Controls.Grid photo_DMSCenter;
        internal System.Windows.Controls.Grid photo_DMS_lineImage;
        internal System.Windows.Controls.Grid photo_DMSLeft_bg;
        internal System.Windows.Controls.Grid photo_DMSRight;
        internal System.Windows.Controls.Grid photo_DMSContests;
        internal System.Windows.Controls.Grid photo_DMSarea1;
        internal System.Windows.Controls.Image PHOTO_w_img;
        internal System.Windows.Controls.Grid photoDMS_btArea;
        internal System.Windows.Controls.Grid photo_menu_movie;
        internal System.Windows.Controls.Button photo_btnSelectMovie;
        internal System.Windows.Controls.Grid photo_menu_photo;
        internal System.Windows.Controls.Button photo_btnSelectPhoto;
        internal System.Windows.Controls.Grid photo_menu_music;
        internal System.Windows.Controls.Button photo_btnSelectMusic;
        internal System.Windows.Controls.Grid photo_menu_explorer;
        internal System.Windows.Controls.Button photo_btnSelectExplorer;
        internal System.Windows.Controls.Grid photo_logoGrid;
        internal System.Windows.Controls.Grid photo_logo;
        internal System.Windows.Controls.Grid grid_photo_OnOff;
        internal System.Windows.Controls.Grid grid_photo_Online;
        internal System.Windows.Controls.TextBlock text_photo_Online;
        internal System.Windows.Controls.Image photo_icon_online;
        internal System.Windows.Controls.Grid grid_photo_Off;
        internal System.Windows.Controls.TextBlock text_photo_OffLine;
        internal System.Windows.Controls.Image photo_icon_off;
        internal System.Windows.Controls.Grid music_DMSarea;
        internal System.Windows.Controls.Grid music_DMS;
        internal System.Windows.Controls.Grid movie_DMSCenter1;
        internal System.Windows.Controls.Grid movie_DMS_lineImage1;
        internal System.Windows.Controls.Grid movie_DMSLeft_bg1;
        internal System.Windows.Controls.Grid movie_DMSRight1;
        internal System.Windows.Controls.Grid music_DMSContests;
        internal System.Windows.Controls.Grid music_movie_DMSarea;
        internal System.Windows.Controls.Image music_Image;
        internal System.Windows.Controls.Grid music_DMS_btArea;
        internal System.Windows.Controls.Grid music_menu_movie1;
        internal System.Windows.Controls.Button music_btnSelectMovie1;
        internal System.Windows.Controls.Grid music_menu_photo1;
        internal System.Windows.Controls.Button music_btnSelectPhoto1;
        internal System.Windows.Controls.Grid music_menu_music;
        internal System.Windows.Controls.Button music_btnSelectMusic1;
        internal System.Windows.Controls.Grid music_menu_explorer;
        internal System.Windows.Controls.Button music_btnSelectExplorer;
        internal System.Windows.Controls.Grid music_logoGrid;
        internal System.Windows.Controls.Grid music_logo;
        internal System.Windows.Controls.Grid grid_music_OnOff;
        internal System.Windows.Controls.Grid grid_music_Online;
        internal System.Windows.Controls.TextBlock text_music_Online;
        internal System.Windows.Controls.Image music_icon_online1;
        internal System.Windows.Controls.Grid grid_music_Off;
        internal System.Windows.Controls.TextBlock text_music_OffLine;
        internal System.Windows.Controls.Image music_icon_off1;
        internal System.Windows.Controls.Grid explorer_DMSarea;
        internal System.Windows.Controls.Grid explorer_DMS;
        internal System.Windows.Controls.Grid movie_DMSCenter2;
        internal System.Windows.Controls.Grid explorer_DMS_lineImage2;
        internal System.Windows.Controls.Grid explorer_DMSLeft_bg2;
        internal System.Windows.Controls.Grid explorer_DMSRight2;
        internal System.Windows.Controls.Grid explorer_DMSContests;
        internal System.Windows.Controls.Grid explorer_DMSarea2;
        internal System.Windows.Controls.Image explorerImg_Copy;
        internal System.Windows.Controls.Image EXPLORER_w_img_Copy;
        internal System.Windows.Controls.Grid explorer_DMS_btArea1;
        internal System.Windows.Controls.Grid explorer_menu_movie1;
        internal System.Windows.Controls.Button explorer_btnSelectMovie1;
        internal System.Windows.Controls.Grid explorer_menu_photo1;
        internal System.Windows.Controls.Button explorer_btnSelectPhoto1;
        internal System.Windows.Controls.Grid explorer_menu_music1;
        internal System.Windows.Controls.Button explorer_btnSelectMusic1;
        internal System.Windows.Controls.Grid explorer_menu_explorer1;
        internal System.Windows.Controls.Button explorer_btnSelectExplorer1;
        internal System.Windows.Controls.Grid explorer_logoGrid;
        internal System.Windows.Controls.Grid explorer_logo;
        internal System.Windows.Controls.Grid explorer_OnOff;
        internal System.Windows.Controls.Grid explorer_On;
        internal System.Windows.Controls.TextBlock explorer_Online;
        internal System.Windows.Controls.Image explorer_icon_online;
        internal System.Windows.Controls.Grid explorer_Off;
        internal System.Windows.Controls.TextBlock explorer_Off_line;
        internal System.Windows.Controls.Image explorer_icon_off;
        
        private bool _contentLoaded;

        public HeaderView() {
            InitializeComponent();
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Evravel;component/views/headerview.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\views\headerview.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.LayoutRoot = ((System.Windows.Controls.Grid)(target));
            return;
            case 2:
            this.movie_DMSarea = ((System.Windows.Controls.Grid)(target));
            return;
            case 3:
            this.movie_DMS = ((System.Windows.Controls.Grid)(target));
            return;
            case 4:
            this.movie_DMSCenter = ((System.Windows.Controls.Grid)(target));
            return;
            case 5:
            this.movie_DMS_lineImage = ((System.Windows.Controls.Grid)(target));
            return;
            case 6:
            this.movie_DMSLeft_bg = ((System.Windows.Controls.Grid)(target));
            return;
            case 7:
            this.movie_DMSRight = ((System.Windows.Controls.Grid)(target));
            return;
            case 8:
            this.movie_DMSContests = ((System.Windows.Controls.Grid)(target));
            return;
            case 9:
            this.movie_DMSarea1 = ((System.Windows.Controls.Grid)(target));
            return;
            case 10:
            this.movieImage = ((System.Windows.Controls.Image)(target));
            return;
            case 11:
            this.MOVIE_w_img = ((System.Windows.Controls.Image)(target));
            return;
            case 12:
            this.movieDMS_btArea = ((System.Windows.Controls.Grid)(target));
            return;
            case 13:
            this.menu_movie = ((System.Windows.Controls.Grid)(target));
            return;
            case 14:
            this.btnSelectMovie = ((System.Windows.Controls.Button)(target));
            return;
            case 15:
            this.menu_photo = ((System.Windows.Controls.Grid)(target));
            return;
            case 16:
            this.btnSelectPhoto = ((System.Windows.Controls.Button)(target));
            return;
            case 17:
            this.menu_music = ((System.Windows.Controls.Grid)(target));
            return;
            case 18:
            this.btnSelectMusic = ((System.Windows.Controls.Button)(target));
            return;
            case 19:
            this.menu_explorer = ((System.Windows.Controls.Grid)(target));
            return;
            case 20:
            this.btnSelectExplorer = ((System.Windows.Controls.Button)(target));
            return;
            case 21:
            this.movie_logoGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 22:
            this.movie_logo = ((System.Windows.Controls.Grid)(target));
            return;
            case 23:
            this.grid_movie_OnOff = ((System.Windows.Controls.Grid)(target));
            return;
            case 24:
            this.grid_movie_Online = ((System.Windows.Controls.Grid)(target));
            return;
            case 25:
            this.text_movie_Online = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 26:
            this.movie_icon_online = ((System.Windows.Controls.Image)(target));
            return;
            case 27:
            this.grid_movie_Off = ((System.Windows.Controls.Grid)(target));
            return;
            case 28:
            this.text_movie_OffLine = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 29:
            this.movie_icon_off = ((System.Windows.Controls.Image)(target));
            return;
            case 30:
            this.photo_DMSarea = ((System.Windows.Controls.Grid)(target));
            return;
            case 31:
            this.photo_DMS = ((System.Windows.Controls.Grid)(target));
            return;
            case 32:
            this.photo_DMSCenter = ((System.Windows.Controls.Grid)(target));
            return;
            case 33:
            this.photo_DMS_lineImage = ((System.Windows.Controls.Grid)(target));
            return;
            case 34:
            this.photo_DMSLeft_bg = ((System.Windows.Controls.Grid)(target));
            return;
            case 35:
            this.photo_DMSRight = ((System.Windows.Controls.Grid)(target));
            return;
            case 36:
            this.photo_DMSContests = ((System.Windows.Controls.Grid)(target));
            return;
            case 37:
            this.photo_DMSarea1 = ((System.Windows.Controls.Grid)(target));
            return;
            case 38:
            this.PHOTO_w_img = ((System.Windows.Controls.Image)(target));
            return;
            case 39:
            this.photoDMS_btArea = ((System.Windows.Controls.Grid)(target));
            return;
            case 40:
            this.photo_menu_movie = ((System.Windows.Controls.Grid)(target));
            return;
            case 41:
            this.photo_btnSelectMovie = ((System.Windows.Controls.Button)(target));
            return;
            case 42:
            this.photo_menu_photo = ((System.Windows.Controls.Grid)(target));
            return;
            case 43:
            this.photo_btnSelectPhoto = ((System.Windows.Controls.Button)(target));
            return;
            case 44:
            this.photo_menu_music = ((System.Windows.Controls.Grid)(target));
            return;
            case 45:
            this.photo_btnSelectMusic = ((System.Windows.Controls.Button)(target));
            return;
            case 46:
            this.photo_menu_explorer = ((System.Windows.Controls.Grid)(target));
            return;
            case 47:
            this.photo_btnSelectExplorer = ((System.Windows.Controls.Button)(target));
            return;
            case 48:
            this.photo_logoGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 49:
            this.photo_logo = ((System.Windows.Controls.Grid)(target));
            return;
            case 50:
            this.grid_photo_OnOff = ((System.Windows.Controls.Grid)(target));
            return;
            case 51:
            this.grid_photo_Online = ((System.Windows.Controls.Grid)(target));
            return;
            case 52:
            this.text_photo_Online = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 53:
            this.photo_icon_online = ((System.Windows.Controls.Image)(target));
            return;
            case 54:
            this.grid_photo_Off = ((System.Windows.Controls.Grid)(target));
            return;
            case 55:
            this.text_photo_OffLine = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 56:
            this.photo_icon_off = ((System.Windows.Controls.Image)(target));
            return;
            case 57:
            this.music_DMSarea = ((System.Windows.Controls.Grid)(target));
            return;
            case 58:
            this.music_DMS = ((System.Windows.Controls.Grid)(target));
            return;
            case 59:
            this.movie_DMSCenter1 = ((System.Windows.Controls.Grid)(target));
            return;
            case 60:
            this.movie_DMS_lineImage1 = ((System.Windows.Controls.Grid)(target));
            return;
            case 61:
            this.movie_DMSLeft_bg1 = ((System.Windows.Controls.Grid)(target));
            return;
            case 62:
            this.movie_DMSRight1 = ((System.Windows.Controls.Grid)(target));
            return;
            case 63:
            this.music_DMSContests = ((System.Windows.Controls.Grid)(target));
            return;
            case 64:
            this.music_movie_DMSarea = ((System.Windows.Controls.Grid)(target));
            return;
            case 65:
            this.music_Image = ((System.Windows.Controls.Image)(target));
            return;
            case 66:
            this.music_DMS_btArea = ((System.Windows.Controls.Grid)(target));
            return;
            case 67:
            this.music_menu_movie1 = ((System.Windows.Controls.Grid)(target));
            return;
            case 68:
            this.music_btnSelectMovie1 = ((System.Windows.Controls.Button)(target));
            return;
            case 69:
            this.music_menu_photo1 = ((System.Windows.Controls.Grid)(target));
            return;
            case 70:
            this.music_btnSelectPhoto1 = ((System.Windows.Controls.Button)(target));
            return;
            case 71:
            this.music_menu_music = ((System.Windows.Controls.Grid)(target));
            return;
            case 72:
            this.music_btnSelectMusic1 = ((System.Windows.Controls.Button)(target));
            return;
            case 73:
            this.music_menu_explorer = ((System.Windows.Controls.Grid)(target));
            return;
            case 74:
            this.music_btnSelectExplorer = ((System.Windows.Controls.Button)(target));
            return;
            case 75:
            this.music_logoGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 76:
            this.music_logo = ((System.Windows.Controls.Grid)(target));
            return;
            case 77:
            this.grid_music_OnOff = ((System.Windows.Controls.Grid)(target));
            return;
            case 78:
            this.grid_music_Online = ((System.Windows.Controls.Grid)(target));
            return;
            case 79:
            this.text_music_Online = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 80:
            this.music_icon_online1 = ((System.Windows.Controls.Image)(target));
            return;
            case 81:
            this.grid_music_Off = ((System.Windows.Controls.Grid)(target));
            return;
            case 82:
            this.text_music_OffLine = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 83:
            this.music_icon_off1 = ((System.Windows.Controls.Image)(target));
            return;
            case 84:
            this.explorer_DMSarea = ((System.Windows.Controls.Grid)(target));
            return;
            case 85:
            this.explorer_DMS = ((System.Windows.Controls.Grid)(target));
            return;
            case 86:
            this.movie_DMSCenter2 = ((System.Windows.Controls.Grid)(target));
            return;
            case 87:
            this.explorer_DMS_lineImage2 = ((System.Windows.Controls.Grid)(target));
            return;
            case 88:
            this.explorer_DMSLeft_bg2 = ((System.Windows.Controls.Grid)(target));
            return;
            case 89:
            this.explorer_DMSRight2 = ((System.Windows.Controls.Grid)(target));
            return;
            case 90:
            this.explorer_DMSContests = ((System.Windows.Controls.Grid)(target));
            return;
            case 91:
            this.explorer_DMSarea2 = ((System.Windows.Controls.Grid)(target));
            return;
            case 92:
            this.explorerImg_Copy = ((System.Windows.Controls.Image)(target));
            return;
            case 93:
            this.EXPLORER_w_img_Copy = ((System.Windows.Controls.Image)(target));
            return;
            case 94:
            this.explorer_DMS_btArea1 = ((System.Windows.Controls.Grid)(target));
            return;
            case 95:
            this.explorer_menu_movie1 = ((System.Windows.Controls.Grid)(target));
            return;
            case 96:
            this.explorer_btnSelectMovie1 = ((System.Windows.Controls.Button)(target));
            return;
            case 97:
            this.explorer_menu_photo1 = ((System.Windows.Controls.Grid)(target));
            return;
            case 98:
            this.explorer_btnSelectPhoto1 = ((System.Windows.Controls.Button)(target));
            return;
            case 99:
            this.explorer_menu_music1 = ((System.Windows.Controls.Grid)(target));
            return;
            case 100:
            this.explorer_btnSelectMusic1 = ((System.Windows.Controls.Button)(target));
            return;
            case 101:
            this.explorer_menu_explorer1 = ((System.Windows.Controls.Grid)(target));
            return;
            case 102:
            this.explorer_btnSelectExplorer1 = ((System.Windows.Controls.Button)(target));
            return;
            case 103:
            this.explorer_logoGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 104:
            this.explorer_logo = ((System.Windows.Controls.Grid)(target));
            return;
            case 105:
            this.explorer_OnOff = ((System.Windows.Controls.Grid)(target));
            return;
            case 106:
            this.explorer_On = ((System.Windows.Controls.Grid)(target));
            return;
            case 107:
            this.explorer_Online = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 108:
            this.explorer_icon_online = ((System.Windows.Controls.Image)(target));
            return;
            case 109:
            this.explorer_Off = ((System.Windows.Controls.Grid)(target));
            return;
            case 110:
            this.explorer_Off_line = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 111:
            this.explorer_icon_off = ((System.Windows.Controls.Image)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
