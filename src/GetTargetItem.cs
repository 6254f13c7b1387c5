/*
 * Defines two groups of integer code constants and no behaviour. GetTargetItem holds codes that
 * tag list box entries by target kind. PanTiltTypeItem holds the type codes from the camera device
 * model reference table, used to pick a camera or microphone variant.
 */
using GuLib = Lorvolin.Bus.Asx.Gui.Lib;
using LgLib = Lorvolin.Bus.Asx.Logic.Lib;
using Lorvolin.Bus.Asx.Data; 
using Lorvolin.Bus.Asx.Data.Collections;
using Lorvolin.Bus.Asx.Data.Collections.Generic;
using Lorvolin.Bus.Asx.EquipmentManager;
using Lorvolin.Bus.Asx.Framework;
using Lorvolin.Bus.Asx.Logic.DeviceInfo;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>
    /// 目標選択項目クラスです。
    /// リストボックスの項目管理用に使います。
    /// </summary>
    internal class GetTargetItem
    {
        /// <summary>
        /// Each code here differs from the others, because they are compared as plain ints.
        /// </summary>
        public const int ItemTypeRecorder = 1;
        public const int ItemTypeCameraOrMic = 2;
        /// <summary>
        /// The resource codes 20 and 21 sit apart from 1 and 2, so their kind has to be checked by
        /// exact value, not by range.
        /// </summary>
        public const int ItemTypeCameraResource = 20;
        public const int ItemTypeMicResource = 21;
        /// <summary>
        /// The no-link code is 0, which is also the default value of any int field that was never
        /// set.
        /// </summary>
        public const int ItemTypeNoLink = 0;
    }

    /// <summary>
    /// 機種参照テーブル（ｶﾒﾗ機器）の固有タイプを定数で定義して使います。
    /// </summary>
    internal class PanTiltTypeItem
    {
        /// <summary>
        /// The values are neither in declaration order nor contiguous, so any code that matches
        /// them must compare exact values.
        /// </summary>
        public const int DomeTypeCamera01 = 1;
        public const int DomeTypeCamera02 = 9;

        public const int DomeTypeCamera03 = 10;

        public const int DomeTypeCamera04 = 11;

        public const int DomeTypeCamera05 = 6;

        public const int DomeTypeCamera06 = 8;

        public const int DomeTypeCamera07 = 13;

        public const int DomeTypeCamera08 = 12;

        public const int DomeTypeCamera09 = 17;

        public const int BoxTypeCamera01 = 2;

        public const int BoxTypeCamera02 = 4;

        public const int BoxTypeCamera03 = 5;

        public const int DomeTypeCamera10 = 18;

        public const int BoxTypeCamera04 = 19;

        public const int FishEyeTypeCamera01 = 20;

        public const int NetworkMic = 23;

        public const int DomeTypeCamera11 = 24;

        public const int AeroPtzCamera = 25;

        /// <summary>
        /// The Fix and Ptz variants of this dome camera get separate codes, 30 and 31.
        /// </summary>
        public const int DomeTypeCamera12Fix = 30;   // [V2.13] デジタルリユース対応

        public const int DomeTypeCamera12Ptz = 31;   // [V2.13] デジタルリユース対応

        /// <summary>
        /// The codes 200 and 201 lie far outside the 1–31 span of the other entries, so range
        /// checks over the low values do not cover them.
        /// </summary>
        public const int FishEyeTypeCamera02 = 200;  // フィッシュアイ 360度全景カメラ WV-U65102,WV-U45102

        public const int FishEyeTypeCamera03 = 201;  // フィッシュアイ 360度全景カメラ WV-U6530
    }
}
