using System;
using System.Windows.Controls;
using System.Windows;
using Evravel.Models;
using Evravel.Networks;
using FWTaskOne.Common;
using System.Windows.Threading;
using Evravel.ImageCacher;
using Evravel.ViewModels;


namespace Evravel.Views
{
    public delegate void AfterContextMenuEventHandler(Object sender, EventArgs e);

}
