namespace LogicEngine
{
    public static partial class GameData
    {
        /// <summary>
        /// Named aliases for fixed slots of LogTexts, so callers need not repeat raw indices. Each
        /// getter and setter only reads or replaces one slot at a constant index. Neither checks
        /// bounds or null, so a table that lacks a slot fails here on first access.
        /// </summary>
        public static partial class LogTexts_Obj
        {
            #region Gift

            /// <summary>
            /// Неудачное задабривание.
            /// </summary>
            public static clLogText IdolBringGiftsFail
            {
                // This region and the following ones use one contiguous run of LogTexts, from 227
                // through 266, with each property one slot after the previous. An entry inserted
                // into the table shifts every alias after it.
                get { return LogTexts[227]; }
                // Replaces the entry in the shared LogTexts table itself. Every later read through
                // this property or through LogTexts[227] sees the new value.
                set { LogTexts[227] = value; }
            }

            /// <summary>
            /// Успешное вымогательство.
            /// </summary>
            public static clLogText IdolDemandGiftsSuccess
            {
                // Slots 228 to 231 run from full success down to failure: success, partial
                // success, partial fail, fail.
                get { return LogTexts[228]; }
                set { LogTexts[228] = value; }
            }

            /// <summary>
            /// Частичное вымогательство.
            /// </summary>
            public static clLogText IdolDemandGiftsPartialSuccess
            {
                get { return LogTexts[229]; }
                set { LogTexts[229] = value; }
            }

            /// <summary>
            /// Частично неудачное вымогательство
            /// </summary>
            public static clLogText IdolDemandGiftsPartialFail
            {
                get { return LogTexts[230]; }
                set { LogTexts[230] = value; }
            }

            /// <summary>
            /// Неудачное вымогательство.
            /// </summary>
            public static clLogText IdolDemandGiftsFail
            {
                get { return LogTexts[231]; }
                set { LogTexts[231] = value; }
            }

            /// <summary>
            /// Удачные переговоры.
            /// </summary>
            public static clLogText IdolNegotiateSuccess
            {
                // Slots 232 to 234 run from success through partial success to fail. Unlike the
                // demand set, there is no partial-fail slot here.
                get { return LogTexts[232]; }
                set { LogTexts[232] = value; }
            }

            /// <summary>
            /// Частично удачные переговоры.
            /// </summary>
            public static clLogText IdolNegotiatePartialSuccess
            {
                get { return LogTexts[233]; }
                set { LogTexts[233] = value; }
            }

            /// <summary>
            /// Неудачные переговоры.
            /// </summary>
            public static clLogText IdolNegotiateFail
            {
                get { return LogTexts[234]; }
                set { LogTexts[234] = value; }
            }

            #endregion

            #region AirReflections

            /// <summary>
            /// Нападение призрака отбито.
            /// </summary>
            public static clLogText AirReflectionsAttackFail
            {
                // The AirReflections group starts at 235 and runs to 244, with the three Whisper
                // texts at 240 to 242 in the middle of it.
                get { return LogTexts[235]; }
                set { LogTexts[235] = value; }
            }

            /// <summary>
            /// Нападение призрака удалось.
            /// </summary>
            public static clLogText AirReflectionsAttackSuccess
            {
                get { return LogTexts[236]; }
                set { LogTexts[236] = value; }
            }

            /// <summary>
            /// Иллюзии и видения.
            /// </summary>
            public static clLogText AirReflectionsVisualImages
            {
                get { return LogTexts[237]; }
                set { LogTexts[237] = value; }
            }

            /// <summary>
            /// Призрачный разговор частично не удался.
            /// </summary>
            public static clLogText AirReflectionsTalkPartialFail
            {
                // Only partial-fail and fail slots exist for the talk outcome. No success text is
                // aliased here.
                get { return LogTexts[238]; }
                set { LogTexts[238] = value; }
            }

            /// <summary>
            /// Призрачный разговор не удался.
            /// </summary>
            public static clLogText AirReflectionsTalkFail
            {
                get { return LogTexts[239]; }
                set { LogTexts[239] = value; }
            }

            /// <summary>
            /// Неизвестный язык.
            /// </summary>
            public static clLogText WhisperLanguage
            {
                get { return LogTexts[240]; }
                set { LogTexts[240] = value; }
            }

            /// <summary>
            /// Шепот в никуда.
            /// </summary>
            public static clLogText WhisperNothing
            {
                get { return LogTexts[241]; }
                set { LogTexts[241] = value; }
            }

            /// <summary>
            /// Шепот проклятий.
            /// </summary>
            public static clLogText WhisperCurse
            {
                get { return LogTexts[242]; }
                set { LogTexts[242] = value; }
            }

            /// <summary>
            /// Призрачный волонтер, успешные лечение или дезинфекция.
            /// </summary>
            public static clLogText WoundedHealSuccess
            {
                // The heal texts sit in the AirReflections group and keep its numbering, even
                // though their names do not share its prefix.
                get { return LogTexts[243]; }
                set { LogTexts[243] = value; }
            }

            /// <summary>
            /// Призрачный волонтер, неудачное лечение или дезинфекция.
            /// </summary>
            public static clLogText WoundedHealFail
            {
                get { return LogTexts[244]; }
                set { LogTexts[244] = value; }
            }

            #endregion

            #region Obelisk

            /// <summary>
            /// Засада, обнаружение заранее.
            /// </summary>
            public static clLogText AmbushNotice
            {
                // The Obelisk group holds the ambush texts at 245 and 246 and the mist texts at
                // 247 to 250.
                get { return LogTexts[245]; }
                set { LogTexts[245] = value; }
            }

            /// <summary>
            /// Полная неожиданность обнаружена после прихода.
            /// </summary>
            public static clLogText AmbushAttack
            {
                get { return LogTexts[246]; }
                set { LogTexts[246] = value; }
            }

            /// <summary>
            /// Пропадание барьера из-за окончания заклинания мглы.
            /// </summary>
            public static clLogText MistyImageGone
            {
                get { return LogTexts[247]; }
                set { LogTexts[247] = value; }
            }

            /// <summary>
            /// Сотворение заклинания мглы.
            /// </summary>
            public static clLogText MistyImageSpell
            {
                get { return LogTexts[248]; }
                set { LogTexts[248] = value; }
            }

            /// <summary>
            /// Беседа с мглой.
            /// </summary>
            public static clLogText MistyImageTalk
            {
                get { return LogTexts[249]; }
                set { LogTexts[249] = value; }
            }

            /// <summary>
            /// Нападение мглы.
            /// </summary>
            public static clLogText MistyImageAttack
            {
                get { return LogTexts[250]; }
                set { LogTexts[250] = value; }
            }

            #endregion

            #region Suitcase

            /// <summary>
            /// Летающий глаз успешно отловлен, материалы переправлены в Лабораторию.
            /// </summary>
            public static clLogText FlyingEyeCatchSuccessA
            {
                // The A and B variants share one description but are separate slots, 251 and 252.
                // Each can be read or replaced independently.
                get { return LogTexts[251]; }
                set { LogTexts[251] = value; }
            }

            /// <summary>
            /// Летающий глаз успешно отловлен, материалы переправлены в Лабораторию.
            /// </summary>
            public static clLogText FlyingEyeCatchSuccessB
            {
                get { return LogTexts[252]; }
                set { LogTexts[252] = value; }
            }

            /// <summary>
            /// Неудачная охота.
            /// </summary>
            public static clLogText FlyingEyeCatchFail
            {
                get { return LogTexts[253]; }
                set { LogTexts[253] = value; }
            }

            /// <summary>
            /// Неудачное нападение.
            /// </summary>
            public static clLogText FlyingEyeAttackFail
            {
                get { return LogTexts[254]; }
                set { LogTexts[254] = value; }
            }

            #endregion

            /// <summary>
            /// Нет еды в запасах.
            /// </summary>
            public static clLogText NoFood
            {
                // Slot 255 stands outside any region but still continues the numbering between the
                // Suitcase and Задачки groups.
                get { return LogTexts[255]; }
                set { LogTexts[255] = value; }
            }

            #region Задачки

            /// <summary>
            /// Написание результата проверок характеристики наличия навыка.
            /// </summary>
            public static clLogText CharSkillReveal
            {
                // Slots 256 to 260 are the check-result texts. The names and summaries here do not
                // line up one-to-one, so choose by index and name rather than by summary.
                get { return LogTexts[256]; }
                set { LogTexts[256] = value; }
            }

            /// <summary>
            /// Написание результата проверок знания навыка.
            /// </summary>
            public static clLogText CharStatReveal
            {
                get { return LogTexts[257]; }
                set { LogTexts[257] = value; }
            }

            /// <summary>
            /// Написание результата проверок на черту и анти-черту.
            /// </summary>
            public static clLogText CharTraitReveal
            {
                get { return LogTexts[258]; }
                set { LogTexts[258] = value; }
            }

            /// <summary>
            /// Написание результата проверки на очень положительное отношение.
            /// </summary>
            public static clLogText CharSkillLike
            {
                get { return LogTexts[259]; }
                set { LogTexts[259] = value; }
            }

            /// <summary>
            /// Написание результата проверки на очень отрицательное отношение.
            /// </summary>
            public static clLogText CharSkillDislike
            {
                get { return LogTexts[260]; }
                set { LogTexts[260] = value; }
            }

            #endregion

            #region Ritual

            /// <summary>
            /// Начало ритуала.
            /// </summary>
            public static clLogText RitualBegins
            {
                // The ritual texts run in order: begin 261, success 262, cancel 263.
                get { return LogTexts[261]; }
                set { LogTexts[261] = value; }
            }

            /// <summary>
            /// Успешное окончание ритуала.
            /// </summary>
            public static clLogText RitualSuccess
            {
                get { return LogTexts[262]; }
                set { LogTexts[262] = value; }
            }

            /// <summary>
            /// Отмененный ритуал.
            /// </summary>
            public static clLogText RitualCanceled
            {
                get { return LogTexts[263]; }
                set { LogTexts[263] = value; }
            }

            #endregion

            /// <summary>
            /// Стандартная надпись "Успешное достижение локации при путешествии".
            /// </summary>
            public static clLogText Arrived
            {
                // Slots 264 to 266 are general texts that several actions share. 266 is the last
                // index aliased in this class.
                get { return LogTexts[264]; }
                set { LogTexts[264] = value; }
            }

            /// <summary>
            /// Надпись при невозможности искать/украсть/ограбить, когда не хватает очков энергии.
            /// </summary>
            public static clLogText LackEnergy
            {
                get { return LogTexts[265]; }
                set { LogTexts[265] = value; }
            }

            /// <summary>
            /// Надпись при неудачном поиске вещи.
            /// </summary>
            public static clLogText FoundNothing
            {
                get { return LogTexts[266]; }
                set { LogTexts[266] = value; }
            }
        }
    }
}
