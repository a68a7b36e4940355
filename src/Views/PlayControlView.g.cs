#pragma warning disable 1591

namespace Evravel.Views {
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Media3D;
    using System.Windows.Media.TextFormatting;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public partial class PlayControlView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector {
        
        
        #line 18 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Grid LayoutRoot;
        
        #line default
        #line hidden
        
        
        #line 20 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Grid movie_Grid_DMR_playList;
        
        #line default
        #line hidden
        
        
        #line 22 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.TextBlock textblock_movie_PlayItem_Title;
        
        #line default
        #line hidden
        
        
        #line 23 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.TextBlock textblock_movie_PlayItem_PlayTime;
        
        #line default
        #line hidden
        
        
        #line 26 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Grid grid_movie_DMR_PlayControl_Buttons;
        
        #line default
        #line hidden
        
        
        #line 28 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Primitives.ToggleButton Mute1;
        
        #line default
        #line hidden
        
        
        #line 39 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Button Next1;
        
        #line default
        #line hidden
        
        
        #line 44 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Button Stop1;
        
        #line default
        #line hidden
        
        
        #line 49 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Primitives.ToggleButton PlayPause1;
        
        #line default
        #line hidden
        
        
        #line 60 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Button PrevItem1;
        
        #line default
        #line hidden
        
        
        #line 66 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Grid grid_movie_ProgressBar;
        
        #line default
        #line hidden
        
        
        #line 67 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Grid photo_Grid_DMR_playList;
        
        #line default
        #line hidden
        
        
        #line 69 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.TextBlock textblock_photo_PlayItem_Title;
        
        #line default
        #line hidden
        
        
        #line 70 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.TextBlock textblock_photo_PlayItem_PlayTime;
        
        #line default
        #line hidden
        
        
        #line 73 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Grid grid_photo_DMR_PlayControl_Buttons;
        
        #line default
        #line hidden
        
        
        #line 76 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Image TimerImage;
        
        #line default
        #line hidden
        
        
        #line 85 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Button Next2;
        
        #line default
        #line hidden
        
        
        #line 99 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Button Stop2;
        
        #line default
        #line hidden
        
        
        #line 113 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Button PrevItem2;
        
        #line default
        #line hidden
        
        
        #line 123 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.ComboBox cbPlayTimer;
        
        #line default
        #line hidden
        
        
        #line 142 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Primitives.ToggleButton PlayPause5;
        
        #line default
        #line hidden
        
        
        #line 161 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Grid grid_photo_ProgressBar;
        
        #line default
        #line hidden
        
        
        #line 162 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Grid music_Grid_DMR_playList;
        
        #line default
        #line hidden
        
        
        #line 164 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.TextBlock textblock_music_PlayItem_Title;
        
        #line default
        #line hidden
        
        
        #line 165 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.TextBlock textblock_music_PlayItem_PlayTime;
        
        #line default
        #line hidden
        
        
        #line 168 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Grid grid_music_DMR_PlayControl_Buttons;
        
        #line default
        #line hidden
        
        
        #line 170 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Primitives.ToggleButton Mute3;
        
        #line default
        #line hidden
        
        
        #line 181 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Button Next3;
        
        #line default
        #line hidden
        
        
        #line 196 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Button Stop3;
        
        #line default
        #line hidden
        
        
        #line 211 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Button PrevItem3;
        
        #line default
        #line hidden
        
        
        #line 231 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Primitives.ToggleButton PlayPause2;
        
        #line default
        #line hidden
        
        
        #line 250 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Grid grid_music_ProgressBar;
        
        #line default
        #line hidden
        
        
        #line 251 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Grid explorer_Grid_DMR_playList;
        
        #line default
        #line hidden
        
        
        #line 253 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.TextBlock textblock_explorer_PlayItem_Title;
        
        #line default
        #line hidden
        
        
        #line 254 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.TextBlock textblock_explorer_PlayItem_PlayTime;
        
        #line default
        #line hidden
        
        
        #line 257 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Grid grid__explorer_DMR_PlayControl_Buttons;
        
        #line default
        #line hidden
        
        
        #line 259 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Primitives.ToggleButton Mute4;
        
        #line default
        #line hidden
        
        
        #line 275 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Button Next4;
        
        #line default
        #line hidden
        
        
        #line 299 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Button Stop4;
        
        #line default
        #line hidden
        
        
        #line 323 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Button PrevItem4;
        
        #line default
        #line hidden
        
        
        #line 347 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Primitives.ToggleButton PlayPause4;
        
        #line default
        #line hidden
        
        
        #line 367 "..\..\..\..\Views\PlayControlView.xaml"
        internal System.Windows.Controls.Grid grid_explorer_ProgressBar;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Evravel;component/views/playcontrolview.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\Views\PlayControlView.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 2:
            this.LayoutRoot = ((System.Windows.Controls.Grid)(target));
            return;
            case 3:
            this.movie_Grid_DMR_playList = ((System.Windows.Controls.Grid)(target));
            return;
            case 4:
            this.textblock_movie_PlayItem_Title = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 5:
            this.textblock_movie_PlayItem_PlayTime = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 6:
            this.grid_movie_DMR_PlayControl_Buttons = ((System.Windows.Controls.Grid)(target));
            return;
            case 7:
            this.Mute1 = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 8:
            this.Next1 = ((System.Windows.Controls.Button)(target));
            return;
            case 9:
            this.Stop1 = ((System.Windows.Controls.Button)(target));
            return;
            case 10:
            this.PlayPause1 = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 11:
            this.PrevItem1 = ((System.Windows.Controls.Button)(target));
            return;
            case 12:
            this.grid_movie_ProgressBar = ((System.Windows.Controls.Grid)(target));
            return;
            case 13:
            
            #line 74 "..\..\..\..\Views\PlayControlView.xaml"
            ((System.Windows.Controls.Slider)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.Slider_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            
            #line 77 "..\..\..\..\Views\PlayControlView.xaml"
            ((System.Windows.Controls.Slider)(target)).PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.Slider_PreviewMouseLeftButtonUp);
            
            #line default
            #line hidden
            return;
            case 14:
            this.photo_Grid_DMR_playList = ((System.Windows.Controls.Grid)(target));
            return;
            case 15:
            this.textblock_photo_PlayItem_Title = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 16:
            this.textblock_photo_PlayItem_PlayTime = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 17:
            this.grid_photo_DMR_PlayControl_Buttons = ((System.Windows.Controls.Grid)(target));
            return;
            case 18:
            this.TimerImage = ((System.Windows.Controls.Image)(target));
            return;
            case 19:
            this.Next2 = ((System.Windows.Controls.Button)(target));
            return;
            case 20:
            this.Stop2 = ((System.Windows.Controls.Button)(target));
            return;
            case 21:
            this.PrevItem2 = ((System.Windows.Controls.Button)(target));
            return;
            case 22:
            this.cbPlayTimer = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 23:
            this.PlayPause5 = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 24:
            this.grid_photo_ProgressBar = ((System.Windows.Controls.Grid)(target));
            return;
            case 25:
            
            #line 164 "..\..\..\..\Views\PlayControlView.xaml"
            ((System.Windows.Controls.Slider)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.Slider_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            
            #line 167 "..\..\..\..\Views\PlayControlView.xaml"
            ((System.Windows.Controls.Slider)(target)).PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.Slider_PreviewMouseLeftButtonUp);
            
            #line default
            #line hidden
            return;
            case 26:
            this.music_Grid_DMR_playList = ((System.Windows.Controls.Grid)(target));
            return;
            case 27:
            this.textblock_music_PlayItem_Title = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 28:
            this.textblock_music_PlayItem_PlayTime = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 29:
            this.grid_music_DMR_PlayControl_Buttons = ((System.Windows.Controls.Grid)(target));
            return;
            case 30:
            this.Mute3 = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 31:
            this.Next3 = ((System.Windows.Controls.Button)(target));
            return;
            case 32:
            this.Stop3 = ((System.Windows.Controls.Button)(target));
            return;
            case 33:
            this.PrevItem3 = ((System.Windows.Controls.Button)(target));
            return;
            case 34:
            this.PlayPause2 = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 35:
            this.grid_music_ProgressBar = ((System.Windows.Controls.Grid)(target));
            return;
            case 36:
            
            #line 238 "..\..\..\..\Views\PlayControlView.xaml"
            ((System.Windows.Controls.Slider)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.Slider_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            
            #line 241 "..\..\..\..\Views\PlayControlView.xaml"
            ((System.Windows.Controls.Slider)(target)).PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.Slider_PreviewMouseLeftButtonUp);
            
            #line default
            #line hidden
            return;
            case 37:
            this.explorer_Grid_DMR_playList = ((System.Windows.Controls.Grid)(target));
            return;
            case 38:
            this.textblock_explorer_PlayItem_Title = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 39:
            this.textblock_explorer_PlayItem_PlayTime = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 40:
            this.grid__explorer_DMR_PlayControl_Buttons = ((System.Windows.Controls.Grid)(target));
            return;
            case 41:
            this.Mute4 = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 42:
            this.Next4 = ((System.Windows.Controls.Button)(target));
            return;
            case 43:
            this.Stop4 = ((System.Windows.Controls.Button)(target));
            return;
            case 44:
            this.PrevItem4 = ((System.Windows.Controls.Button)(target));
            return;
            case 45:
            this.PlayPause4 = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 46:
            this.grid_explorer_ProgressBar = ((System.Windows.Controls.Grid)(target));
            return;
            case 47:
            
            #line 315 "..\..\..\..\Views\PlayControlView.xaml"
            ((System.Windows.Controls.Slider)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.Slider_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            
            #line 318 "..\..\..\..\Views\PlayControlView.xaml"
            ((System.Windows.Controls.Slider)(target)).PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.Slider_PreviewMouseLeftButtonUp);
            
            #line default
            #line hidden
            return;
            }
            this._contentLoaded = true;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            
            #line 136 "..\..\..\..\Views\PlayControlView.xaml"
            ((System.Windows.Controls.TextBox)(target)).TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.PART_EditableTextBox_TextChanged);
            
            #line default
            #line hidden
            
            #line 137 "..\..\..\..\Views\PlayControlView.xaml"
            ((System.Windows.Controls.TextBox)(target)).PreviewLostKeyboardFocus += new System.Windows.Input.KeyboardFocusChangedEventHandler(this.PART_EditableTextBox_PreviewLostKeyboardFocus);
            
            #line default
            #line hidden
            
            #line 138 "..\..\..\..\Views\PlayControlView.xaml"
            ((System.Windows.Controls.TextBox)(target)).PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.PART_EditableTextBox_PreviewKeyDown);
            
            #line default
            #line hidden
            break;
            }
        }
    }
}

#pragma warning restore 1591
