namespace FFmpeg.AutoGen {
    using System;
    
    /// <summary>
    /// <para>Active Format Description values.</para>
    /// </summary>
    public enum AVActiveFormatDescription
    {
        
        AV_AFD_SAME = 8,
        
        AV_AFD_4_3 = 9,
        
        AV_AFD_16_9 = 10,
        
        AV_AFD_14_9 = 11,
        
        AV_AFD_4_3_SP_14_9 = 13,
        
        AV_AFD_16_9_SP_14_9 = 14,
        
        AV_AFD_SP_4_3 = 15,
    }
    
    /// <summary>
    /// <para>No action is required, the response is ignored.</para>
    /// <para>set the output window size, or a suggestion thereof, to paramsptr, this</para>
    /// <para>can be used to suggest some size, e.g. to respond to</para>
    /// <para>AV_APP_TO_DEV_WINDOW_REPAINT.</para>
    /// <para>Send the expose event back to the output device, this is different from</para>
    /// <para>AV_APP_TO_DEV_WINDOW_SIZE in that its used internally to respond to</para>
    /// <para>window redraw requests from the libavdevice application.</para>
    /// <para>Pause the playback of output media streams, this is most useful with</para>
    /// <para>RTP or HTTP streams.</para>
    /// <para>Start the playback of output media streams.</para>
    /// <para>Toggle pause in the playback of output media streams.</para>
    /// <para>Set playback volume to paramsptr.</para>
    /// <para>Mute output devices, the exact implications depend on the output devices</para>
    /// <para>but this is usually done by setting the volume to zero.</para>
    /// <para>Unmute output devices, see AV_APP_TO_DEV_MUTE.</para>
    /// <para>Toggle mute, see AV_APP_TO_DEV_MUTE</para>
    /// <para>Get the volume from the output device, the pointer points to an integer</para>
    /// <para>in the 0-100 range, e.g. the returned volume multiplied by 100 is an</para>
    /// <para>integer percentage of the volume, 0 = 0%, 100 = 100%.</para>
    /// <para>Get the mute state from the output device, the pointer points to a</para>
    /// <para>boolean that is 0 or 1.</para>
    /// </summary>
    public enum AVAppToDevMessageType
    {
        
        /// <summary>
        /// These message codes are passed to native code as is; they must match the library
        /// exactly.
        /// </summary>
        AV_APP_TO_DEV_NONE = 1313820229,
        
        AV_APP_TO_DEV_WINDOW_SIZE = 1195724621,
        
        AV_APP_TO_DEV_WINDOW_REPAINT = 1380274241,
        
        AV_APP_TO_DEV_PAUSE = 1346458912,
        
        AV_APP_TO_DEV_PLAY = 1347174745,
        
        AV_APP_TO_DEV_TOGGLE_PAUSE = 1346458964,
        
        AV_APP_TO_DEV_SET_VOLUME = 1398165324,
        
        AV_APP_TO_DEV_MUTE = 541939028,
        
        AV_APP_TO_DEV_UNMUTE = 1431131476,
        
        AV_APP_TO_DEV_TOGGLE_MUTE = 1414354260,
        
        AV_APP_TO_DEV_GET_VOLUME = 1196838732,
        
        AV_APP_TO_DEV_GET_MUTE = 1196250452,
    }
    
    /// <summary>Main audio service</summary>
    public enum AVAudioServiceType
    {
        
        /// <summary>
        /// The NB entry is the count of service types, not a service type.
        /// </summary>
        AV_AUDIO_SERVICE_TYPE_MAIN = 0,
        
        AV_AUDIO_SERVICE_TYPE_EFFECTS = 1,
        
        AV_AUDIO_SERVICE_TYPE_VISUALLY_IMPAIRED = 2,
        
        AV_AUDIO_SERVICE_TYPE_HEARING_IMPAIRED = 3,
        
        AV_AUDIO_SERVICE_TYPE_DIALOGUE = 4,
        
        AV_AUDIO_SERVICE_TYPE_COMMENTARY = 5,
        
        AV_AUDIO_SERVICE_TYPE_EMERGENCY = 6,
        
        AV_AUDIO_SERVICE_TYPE_VOICE_OVER = 7,
        
        AV_AUDIO_SERVICE_TYPE_KARAOKE = 8,
        
        AV_AUDIO_SERVICE_TYPE_NB = 9,
    }
    
    /// <summary>
    /// Native layout structs: field order and types must match the C structs, since they are read
    /// through pointers.
    /// </summary>
    public unsafe struct AVABufferSinkParams {
        
        public AVSampleFormat* sample_fmts;
        
        public long* channel_layouts;
        
        public int* channel_counts;
        
        public int all_channel_counts;
        
        public int* sample_rates;
    }
    
    /// <summary>
    /// <para>Bitstream filter information.</para>
    /// </summary>
    public unsafe struct AVBitStreamFilter {
        
        public sbyte* name;
        
        public int priv_data_size;
        
        public IntPtr filter;
        
        public IntPtr close;
        
        /// <summary>
        /// Filters are chained through next pointers; null ends the list.
        /// </summary>
        public AVBitStreamFilter* next;
    }
    
    /// <summary>
    /// <para>An instance of a bitstream filter added to an output stream.</para>
    /// </summary>
    public unsafe struct AVBitStreamFilterContext {
        
        public void* priv_data;
        
        public AVBitStreamFilter* filter;
        
        public AVCodecParserContext* parser;
        
        public AVBitStreamFilterContext* next;
    }
    
    /// <summary>A reference to a data buffer.</summary>
    public unsafe struct AVBufferRef {
        
        public AVBuffer* buffer;
        
        public sbyte* data;
        
        public int size;
    }
    
    /// <summary>
    /// A second AVBufferSinkParams with the same name in the same namespace will not compile next
    /// to the one above.
    /// </summary>
    public unsafe struct AVBufferSinkParams {
        
        public AVPixelFormat* pixel_fmts;
    }
}
