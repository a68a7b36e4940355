using System;
using System.Collections.Generic;

namespace Evravel.ViewUtils {
    public delegate void DMREventHandler(object sender, System.EventArgs e);

    //content type enum.
    public enum ContentType
    {
        Movie = 0,
        Photo,
        Music,
        Explorer
    }

    //share folder view format enum.
    public enum ViewType
    {
        Tile,
        List,
        Grid,
        None
    }
}
