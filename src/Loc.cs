/*
 * Supplies every user-visible text of the application in seven languages, chosen by one shared
 * static setting, Current. Each translated property calls the private selector T every time it is
 * read, so the result always follows the value Current has at that moment. Text that was read
 * earlier and stored elsewhere stays in the old language until it is read again. Three switch
 * methods map between the enum, short language codes and each language's own name. The helpers at
 * the end build time phrases (spans, timeouts, time remaining) from the same localized unit words.
 * Strings with {0}-style placeholders are templates that still need their values filled in.
 */
using System;

namespace PCTimerMonitorControll;

/// <summary>
/// A static class with no instances, so the only state it holds is the Current field.
/// </summary>
internal static class Loc
{
    /// <summary>
    /// The declaration order matters in two ways: AllLangs follows it, and CS comes first, so CS
    /// has the underlying value 0 and default(Lang) is Czech. This agrees with Current's
    /// initializer and with the fallback arms of LangFromCode and CodeFromLang.
    /// </summary>
    public enum Lang { CS, EN, DE, ES, FR, ZH, RU }
    /// <summary>
    /// A public, mutable static field with no locking. It starts as CS, and anyone can assign it.
    /// Every translated property reads it through T on each access, so an assignment changes all
    /// texts read after it.
    /// </summary>
    public static Lang Current = Lang.CS;
    /// <summary>
    /// The Is* flags are computed on every read by comparing with Current. They are never cached,
    /// so they can't go stale after Current changes.
    /// </summary>
    public static bool IsCS => Current == Lang.CS;
    public static bool IsEN => Current == Lang.EN;
    public static bool IsDE => Current == Lang.DE;
    public static bool IsES => Current == Lang.ES;
    public static bool IsFR => Current == Lang.FR;
    public static bool IsZH => Current == Lang.ZH;
    public static bool IsRU => Current == Lang.RU;

    /// <summary>
    /// Picks one of its positional arguments in the fixed order cs, en, de, es, fr, zh, ru. Only
    /// Czech and English are required. A missing or null translation for DE, ES, FR, ZH or RU falls
    /// back to English, never Czech. For example, with Current = FR and fr left null, the en text
    /// is returned. The discard arm returns English for an integer cast to Lang that names no
    /// member. C# evaluates all arguments before the switch runs, so interpolated arguments are
    /// built for all seven languages on every call.
    /// </summary>
    static string T(string cs, string en, string? de = null, string? es = null, string? fr = null,
                     string? zh = null, string? ru = null)
        => Current switch
        {
            Lang.CS => cs,
            Lang.EN => en,
            Lang.DE => de ?? en,
            Lang.ES => es ?? en,
            Lang.FR => fr ?? en,
            Lang.ZH => zh ?? en,
            Lang.RU => ru ?? en,
            _ => en
        };

    // --- сопоставление кодов языков ---
    public static Lang LangFromCode(string code) => code switch
    {
        "de" => Lang.DE,
        "es" => Lang.ES,
        "fr" => Lang.FR,
        "zh" => Lang.ZH,
        "ru" => Lang.RU,
        "en" => Lang.EN,
        _ => Lang.CS
    };

    /// <summary>
    /// Maps each enum member to its two-letter code. Out-of-range values give "cs". LangFromCode,
    /// just above, is the reverse: an exact, case-sensitive match where "en" gives EN, while "EN",
    /// "cs", an unknown code or null all reach the discard arm and give CS. For every member l,
    /// LangFromCode(CodeFromLang(l)) returns l again, so a stored code round-trips.
    /// </summary>
    public static string CodeFromLang(Lang l) => l switch
    {
        Lang.DE => "de",
        Lang.ES => "es",
        Lang.FR => "fr",
        Lang.ZH => "zh",
        Lang.RU => "ru",
        Lang.EN => "en",
        _ => "cs"
    };

    /// <summary>
    /// Returns each language's name in that language, not in the current UI language. The name is
    /// therefore the same whatever Current holds, so a speaker can find their own language in a
    /// picker. A value outside the enum falls back to ToString(), which gives its number as text.
    /// </summary>
    public static string LangName(Lang l) => l switch
    {
        Lang.CS => "Čeština",
        Lang.EN => "English",
        Lang.DE => "Deutsch",
        Lang.ES => "Español",
        Lang.FR => "Français",
        Lang.ZH => "中文",
        Lang.RU => "Русский",
        _ => l.ToString()
    };

    /// <summary>
    /// Builds a new array on every read, so a caller that sorts or changes the result affects no
    /// one else. The order matches the enum declaration, with CS first and RU last.
    /// </summary>
    public static Lang[] AllLangs => new[] { Lang.CS, Lang.EN, Lang.DE, Lang.ES, Lang.FR, Lang.ZH, Lang.RU };

    // =================== СТРОКИ ===================
    public static string AppTitle => "PCTimer & Monitor Controll";
    /// <summary>
    /// Like AppTitle above, this string skips T and is the same in every language.
    /// </summary>
    public static string VersionPrefix => "v";

    // Контекстные меню
    public static string Flyout_Open => T("Otevřít PCTimer & Monitor Controll", "Open PCTimer & Monitor Controll", "PCTimer & Monitor Controll öffnen", "Abrir PCTimer & Monitor Controll", "Ouvrir PCTimer & Monitor Controll", "打开 PCTimer & Monitor Controll", "Открыть PCTimer & Monitor Controll");
    /// <summary>
    /// This text is the same as Mon_AllOff and Tray_MonOff in every language. Because they are
    /// separate properties, editing one leaves the other two unchanged.
    /// </summary>
    public static string Flyout_AllOff  => T("Zhasnout všechny monitory", "Turn off all monitors", "Alle Monitore ausschalten", "Apagar todos los monitores", "Éteindre tous les moniteurs", "关闭所有显示器", "Выключить все мониторы");
    /// <summary>
    /// The text is the same as Tray_Exit. Each context reads its own property.
    /// </summary>
    public static string Flyout_Exit    => T("Vypnout aplikaci", "Exit application", "Anwendung beenden", "Salir de la aplicación", "Quitter l'application", "退出应用", "Выйти из приложения");

    /// <summary>
    /// Btn_TurnOn and Btn_TurnOff are short verbs for a single monitor's toggle button.
    /// </summary>
    public static string Btn_TurnOn  => T("Rozsvítit", "Turn on", "Einschalten", "Encender", "Allumer", "打开", "Включить");
    /// <summary>
    /// In Spanish this is "Apagar", the same word Action_Shutdown uses for Spanish. The two
    /// properties are still kept apart.
    /// </summary>
    public static string Btn_TurnOff => T("Zhasnout", "Turn off", "Ausschalten", "Apagar", "Éteindre", "关闭", "Выключить");

    // Заголовки секций
    public static string Sec_MonitorSwitch => T("Monitor Switch", "Monitor Switch", "Monitore", "Monitores", "Moniteurs", "显示器", "Мониторы");
    /// <summary>
    /// All seven arguments are the same English text, so no language uses the English fallback in
    /// T.
    /// </summary>
    public static string Sec_Timer          => T("PC Timer",        "PC Timer",        "PC Timer", "PC Timer", "PC Timer", "PC Timer", "PC Timer");
    public static string Sec_PowerSettings  => T("Power Settings",  "Power Settings",  "Energieeinstellungen", "Ajustes de energía", "Paramètres d'alimentation", "电源设置", "Параметры питания");
    /// <summary>
    /// The first five languages share "App". Only Chinese and Russian translate it.
    /// </summary>
    public static string Sec_App            => T("App",             "App",             "App", "App", "App", "应用", "Приложение");

    // Монитор-контроллер
    public static string Mon_AllOff       => T("Zhasnout všechny monitory", "Turn off all monitors", "Alle Monitore ausschalten", "Apagar todos los monitores", "Éteindre tous les moniteurs", "关闭所有显示器", "Выключить все мониторы");
    /// <summary>
    /// The trailing three dots are part of every translation.
    /// </summary>
    public static string Mon_TurningOff   => T("Zhasínám...", "Turning off...", "Schalte aus...", "Apagando...", "Extinction...", "正在关闭...", "Выключаю...");
    /// <summary>
    /// The index is printed exactly as given, with no offset added. The " *" primary marker is
    /// added after T, so it is the same in every language. Example: Mon_Label(2, true) gives
    /// "Monitor 2 *" in English and "Moniteur 2 *" in French. Mon_Label(1, false) in Chinese gives
    /// "显示器 1".
    /// </summary>
    public static string Mon_Label(int i, bool primary)
        => T($"Monitor {i}", $"Monitor {i}", $"Monitor {i}", $"Monitor {i}", $"Moniteur {i}", $"显示器 {i}", $"Монитор {i}") + (primary ? " *" : "");
    /// <summary>
    /// The text tells the user that with one display there is nothing to switch individually. It is
    /// only a message and holds no logic.
    /// </summary>
    public static string Mon_SingleInfo => T("Detekován 1 monitor - jednotlivé zhasínání nemá co rozlišovat.", "1 monitor detected - individual control not available.", "1 Monitor erkannt - Einzelsteuerung nicht auswählbar.", "1 monitor detectado - el control individual no está disponible.", "1 moniteur détecté - la commande individuelle n'est pas disponible.", "检测到 1 台显示器 - 无法单独控制。", "Обнаружен 1 монитор - индивидуальное управление недоступно.");
    /// <summary>
    /// A short error line for the case where the display list could not be read.
    /// </summary>
    public static string Mon_None          => T("Monitory se nepodařilo vyčíst.", "Failed to detect monitors.", "Monitore konnten nicht erkannt werden.", "No se pudieron detectar los monitores.", "Impossible de détecter les moniteurs.", "无法检测显示器。", "Не удалось обнаружить мониторы.");
    /// <summary>
    /// Starts with a space and a dash, so it can be joined straight onto a monitor label, e.g.
    /// "Monitor 2 *" + " - off".
    /// </summary>
    public static string Mon_OffSuffix      => T(" - zhasnutý", " - off", " - aus", " - apagado", " - éteint", " - 已关闭", " - выключен");
    /// <summary>
    /// A bracketed word that marks the primary display. It is separate from the bare " *" marker
    /// that Mon_Label appends.
    /// </summary>
    public static string PrimaryTag         => T("(hlavní)", "(primary)", "(primär)", "(principal)", "(principal)", "(主)", "(основной)");
    /// <summary>
    /// Describes switching off all displays while the PC keeps running: input from the mouse or
    /// keyboard brings them back, and it is not sleep.
    /// </summary>
    public static string MonTooltip_AllOff  => T("Hned zhasne všechny monitory. Není to uspání - PC běží dál. Rozsvítí se pohybem myši nebo stiskem klávesy.", "Immediately turns off all monitors. PC keeps running. Move mouse or press a key to wake.", "Schaltet sofort alle Monitore aus. Kein Ruhezustand - der PC läuft weiter. Mit Mausbewegung oder Tastendruck wieder an.", "Apaga inmediatamente todos los monitores. No es suspensión: el PC sigue funcionando. Mueve el ratón o pulsa una tecla para encender.", "Éteint immédiatement tous les moniteurs. Ce n'est pas une veille - le PC continue de tourner. Bougez la souris ou appuyez sur une touche pour rallumer.", "立即关闭所有显示器。这不是休眠 - 电脑继续运行。移动鼠标或按键唤醒。", "Немедленно выключает все мониторы. Это не сон - ПК продолжает работать. Движением мыши или клавишей включите снова.");
    /// <summary>
    /// Describes switching off one monitor over DDC/CI. Input does not wake that monitor, and only
    /// the same button turns it back on. BlindLast and BlindMoveMsg below warn about this
    /// behaviour.
    /// </summary>
    public static string DdcOkTooltip       => T("Klik zhasne jen tento monitor (DDC/CI). Zůstane zhasnutý, dokud ho stejným tlačítkem nerozsvítíš - pohyb myši ho neprobudí.", "Click turns off only this monitor (DDC/CI). It stays off until you turn it on with the same button - moving the mouse won't wake it.", "Klick schaltet nur diesen Monitor aus (DDC/CI). Er bleibt aus, bis du ihn mit derselben Taste einschaltest - Mausbewegung weckt ihn nicht.", "Un clic apaga solo este monitor (DDC/CI). Permanece apagado hasta que lo enciendas con el mismo botón: mover el ratón no lo despierta.", "Un clic éteint uniquement ce moniteur (DDC/CI). Il reste éteint jusqu'à ce que vous l'allumiez avec le même bouton - bouger la souris ne le réveille pas.", "点击仅关闭此显示器 (DDC/CI)。它将保持关闭，直到你用同一按钮打开它 - 移动鼠标不会唤醒。", "Щелчок выключает только этот монитор (DDC/CI). Он останется выключенным, пока вы не включите его той же кнопкой - движение мыши его не разбудит.");
    /// <summary>
    /// The tooltip for monitors that do not report DDC/CI, so no individual switch is offered for
    /// them.
    /// </summary>
    public static string DdcNoTooltip       => T("Tento monitor nehlásí DDC/CI, jednotlivě ho zhasnout nejde.", "This monitor does not report DDC/CI, so it cannot be turned off individually.", "Dieser Monitor meldet kein DDC/CI, er kann nicht einzeln ausgeschaltet werden.", "Este monitor no informa de DDC/CI, no se puede apagar individualmente.", "Ce moniteur ne signale pas DDC/CI, il ne peut pas être éteint individuellement.", "此显示器不支持 DDC/CI，无法单独关闭。", "Этот монитор не сообщает DDC/CI, его нельзя выключить отдельно.");
    /// <summary>
    /// The "›" signs separate three steps that are clicked through in order: minimum, 50% and 100%
    /// brightness.
    /// </summary>
    public static string BrightTooltip      => T("Klik: min › 50% › 100%", "Click: min › 50% › 100%", "Klick: min › 50% › 100%", "Clic: mín › 50% › 100%", "Clic : min › 50% › 100%", "点击: 最小 › 50% › 100%", "Клик: мин › 50% › 100%");
    /// <summary>
    /// The Czech and German versions end with one ellipsis character, while the other languages use
    /// three dots.
    /// </summary>
    public static string BrightLoading      => T("Načítám jas…", "Loading brightness...", "Lade Helligkeit…", "Cargando brillo...", "Chargement de la luminosité...", "正在加载亮度...", "Загрузка яркости…");

    // Таймер
    public static string TimerTargetTooltip => T("Čas, kdy se vybraná akce spustí.", "Time when the selected action will run.", "Zeit, zu der die gewählte Aktion ausgeführt wird.", "Hora en la que se ejecutará la acción seleccionada.", "Heure à laquelle l'action sélectionnée s'exécutera.", "所选操作执行的时间。", "Время, когда выбранное действие будет выполнено.");
    /// <summary>
    /// T evaluates all seven arguments before it chooses one, so Span runs seven times per call.
    /// Each Span call reads Hours and MinutesShort, and those also go through T using Current, so
    /// the unit words always match the sentence. Example: QuickTooltip(90) in English gives "Sets
    /// countdown to 1 h 30 min.", and QuickTooltip(45) in Russian gives "Устанавливает обратный
    /// отсчёт на 45 мин.".
    /// </summary>
    public static string QuickTooltip(int minutes) => T($"Nastaví odpočet na {Span(minutes)}.",
                                                         $"Sets countdown to {Span(minutes)}.",
                                                         $"Stellt Countdown auf {Span(minutes)} ein.",
                                                         $"Establece la cuenta atrás en {Span(minutes)}.",
                                                         $"Règle le compte à rebours sur {Span(minutes)}.",
                                                         $"将倒计时设置为 {Span(minutes)}。",
                                                         $"Устанавливает обратный отсчёт на {Span(minutes)}.");
    /// <summary>
    /// The unit words Hours, MinutesShort and Secs are building blocks for Span and Remaining.
    /// Latin-script languages share "h", "min" and "s". Chinese and Russian have their own forms.
    /// </summary>
    public static string Hours      => T("h", "h", "h", "h", "h", "时", "ч");
    /// <summary>
    /// The minutes unit, used by Span and Remaining after a space.
    /// </summary>
    public static string MinutesShort=> T("min", "min", "min", "min", "min", "分", "мин");
    /// <summary>
    /// The seconds unit. Only Remaining uses it: for "0 s" when the time is past, and for the last
    /// minute.
    /// </summary>
    public static string Secs      => T("s", "s", "s", "s", "s", "秒", "с");
    /// <summary>
    /// A tooltip for the fine-tuning number input. It lists the mouse wheel, the arrow keys and
    /// typing as ways to change the value.
    /// </summary>
    public static string NumTooltip     => T("Přesné doladění odpočtu - kolečkem myši, šipkami nebo přepsat.", "Fine-tune countdown - mouse wheel, arrows or type.", "Feineinstellung des Countdowns - Mausrad, Pfeiltasten oder eintippen.", "Ajuste fino de la cuenta atrás: rueda del ratón, flechas o escribiendo.", "Réglage fin du compte à rebours - molette de souris, flèches ou saisie.", "精确调整倒计时 - 鼠标滚轮、方向键或直接输入。", "Точная настройка отсчёта - колесиком мыши, стрелками или вводом.");
    /// <summary>
    /// Action_Sleep, Action_Shutdown and Action_Restart are the display names that ActionName
    /// returns for the stored action identifiers.
    /// </summary>
    public static string Action_Sleep    => T("Uspat", "Sleep", "Standby", "Suspender", "Veille", "睡眠", "Сон");
    /// <summary>
    /// The text is the same as Lid_Shutdown, but it is a separate property.
    /// </summary>
    public static string Action_Shutdown => T("Vypnout", "Shutdown", "Herunterfahren", "Apagar", "Arrêter", "关机", "Выключение");
    /// <summary>
    /// Czech and English share "Restart". The other languages translate it.
    /// </summary>
    public static string Action_Restart  => T("Restart", "Restart", "Neustart", "Reiniciar", "Redémarrer", "重启", "Перезагрузка");
    /// <summary>
    /// Points out that this is real sleep and not hibernation, to set it apart from the Hibernate
    /// option of the lid setting.
    /// </summary>
    public static string SleepTooltip    => T("Naplánuje uspání PC (skutečný spánek, ne hibernace).", "Schedules PC sleep (real sleep, not hibernate).", "Plant den Standby des PCs ein (echter Schlaf, keine Hibernierung).", "Programa la suspensión del PC (suspensión real, no hibernación).", "Planifie la mise en veille du PC (vraie veille, pas d'hibernation).", "安排电脑睡眠（真正的睡眠，不是休眠）。", "Планирует сон ПК (настоящий сон, не гибернация).");
    /// <summary>
    /// ShutdownTooltip and RestartTooltip each describe scheduling a single action.
    /// </summary>
    public static string ShutdownTooltip => T("Naplánuje vypnutí PC.", "Schedules PC shutdown.", "Plant das Herunterfahren des PCs ein.", "Programa el apagado del PC.", "Planifie l'arrêt du PC.", "安排电脑关机。", "Планирует выключение ПК.");
    /// <summary>
    /// The restart counterpart of ShutdownTooltip.
    /// </summary>
    public static string RestartTooltip  => T("Naplánuje restart PC.", "Schedules PC restart.", "Plant den Neustart des PCs ein.", "Programa el reinicio del PC.", "Planifie le redémarrage du PC.", "安排电脑重启。", "Планирует перезагрузку ПК.");
    /// <summary>
    /// The label says the force option only affects shutdown and restart, not sleep.
    /// </summary>
    public static string ChkForce        => T("Vynutit zavření aplikací - jen pro vypnutí a restart", "Force close apps - for shutdown and restart only", "Apps zum Schließen erzwingen - nur für Herunterfahren und Neustart", "Forzar el cierre de aplicaciones - solo para apagado y reinicio", "Forcer la fermeture des applications - uniquement pour l'arrêt et le redémarrage", "强制关闭应用 - 仅用于关机与重启", "Принудительно закрыть приложения - только для выключения и перезагрузки");
    /// <summary>
    /// Names /f, the switch of the Windows shutdown command that forces running applications to
    /// close instead of waiting for them.
    /// </summary>
    public static string ForceTooltip    => T("Přidá vypnutí/restartu přepínač /f - Windows se neptají a nic nezablokuje vypnutí.", "Adds the /f switch to shutdown/restart - Windows won't ask and nothing blocks shutdown.", "Fügt Herunterfahren/Neustart den Schalter /f hinzu - Windows fragt nicht und nichts blockiert das Herunterfahren.", "Añade el interruptor /f al apagado/reinicio: Windows no pregunta y nada bloquea el apagado.", "Ajoute le commutateur /f à l'arrêt/redémarrage - Windows ne demande pas et rien ne bloque l'arrêt.", "为关机/重启添加 /f 开关 - Windows 不会询问，也不会阻止关机。", "Добавляет переключатель /f к выключению/перезагрузке - Windows не спрашивает и ничто не блокирует выключение.");
    /// <summary>
    /// Starts with a capital letter for use in the panel. Tray_Nothing holds the lower-case
    /// version.
    /// </summary>
    public static string State_Nothing      => T("Nic není naplánováno", "Nothing scheduled", "Nichts geplant", "Nada programado", "Rien de planifié", "未安排任何计划", "Ничего не запланировано");
    /// <summary>
    /// Btn_Cancel and CancelTooltip belong to the button that cancels the scheduled action.
    /// </summary>
    public static string Btn_Cancel         => T("Zrušit", "Cancel", "Abbrechen", "Cancelar", "Annuler", "取消", "Отмена");
    /// <summary>
    /// The tooltip for the cancel button.
    /// </summary>
    public static string CancelTooltip      => T("Zruší naplánovanou akci.", "Cancels the scheduled action.", "Bricht die geplante Aktion ab.", "Cancela la acción programada.", "Annule l'action planifiée.", "取消已安排的操作。", "Отменяет запланированное действие.");

    /// <summary>
    /// Has three spaces on each side, for a wide separator between an action and its time. AtSmall
    /// holds the same word with one space on each side.
    /// </summary>
    public static string AtSep   => T("   v   ", "   at   ", "   um   ", "   a las   ", "   à   ", "   于   ", "   в   ");
    /// <summary>
    /// The narrow form of AtSep, with single spaces. AtPrefix below has only a trailing space.
    /// </summary>
    public static string AtSmall => T(" v ", " at ", " um ", " a las ", " à ", " 于 ", " в ");

    // Параметры питания
    public static string Lbl_Outlet    => T("zásuvka", "AC power", "Netz", "Corriente", "Secteur", "电源", "Сеть");
    /// <summary>
    /// Lbl_Outlet and Lbl_Battery name the two power sources. Windows keeps a separate value for
    /// each one.
    /// </summary>
    public static string Lbl_Battery   => T("baterie", "battery", "Akku", "Batería", "Batterie", "电池", "Батарея");
    /// <summary>
    /// Lbl_TurnOffMonitor, Lbl_SleepPC and Lbl_Lid label the rows of power settings. MonAc/MonDc
    /// and SleepAc/SleepDc tooltips belong to the first two rows.
    /// </summary>
    public static string Lbl_TurnOffMonitor => T("Vypnout monitor", "Turn off display", "Monitor ausschalten", "Apagar pantalla", "Éteindre l'écran", "关闭显示器", "Выключить дисплей");
    /// <summary>
    /// The label for the idle-sleep row.
    /// </summary>
    public static string Lbl_SleepPC   => T("Uspat počítač", "Sleep PC", "PC in Standby", "Suspender PC", "Mettre le PC en veille", "电脑睡眠", "Сон ПК");
    /// <summary>
    /// The label for the lid-close row. LidTooltip notes that it applies to both power sources.
    /// </summary>
    public static string Lbl_Lid       => T("Zavření víka", "Lid close", "Deckel schließen", "Cerrar la tapa", "Fermeture du capot", "合盖", "Закрытие крышки");
    /// <summary>
    /// Text for machines without a lid. It shows in place of the lid choices.
    /// </summary>
    public static string Lid_NoLid     => T("tenhle PC nemá víko", "this PC has no lid", "dieser PC hat keinen Deckel", "este PC no tiene tapa", "ce PC n'a pas de capot", "这台电脑没有盖子", "у этого ПК нет крышки");
    /// <summary>
    /// Lid_DoNothing through Lid_Shutdown are the four choices for what closing the lid does.
    /// </summary>
    public static string Lid_DoNothing => T("Nedělat nic", "Do nothing", "Nichts tun", "No hacer nada", "Ne rien faire", "不执行任何操作", "Ничего не делать");
    /// <summary>
    /// The same text as Action_Sleep, kept separate so the lid choices can change on their own.
    /// </summary>
    public static string Lid_Sleep     => T("Uspat", "Sleep", "Standby", "Suspender", "Veille", "睡眠", "Сон");
    /// <summary>
    /// Hibernate is the one lid choice with no matching timer action. HibernateOffTooltip warns
    /// when Windows has it turned off.
    /// </summary>
    public static string Lid_Hibernate => T("Hibernovat", "Hibernate", "Ruhezustand", "Hibernar", "Hiberner", "休眠", "Гибернация");
    /// <summary>
    /// The same text as Action_Shutdown in every language.
    /// </summary>
    public static string Lid_Shutdown  => T("Vypnout", "Shutdown", "Herunterfahren", "Apagar", "Arrêter", "关机", "Выключение");

    /// <summary>
    /// The label for the button that writes the power values. ApplyTooltip explains what it writes.
    /// </summary>
    public static string Btn_Apply         => T("Použít", "Apply", "Anwenden", "Aplicar", "Appliquer", "应用", "Применить");
    /// <summary>
    /// Czech and English both keep the English term "Modern Standby".
    /// </summary>
    public static string Lbl_ModernStandby => T("Modern Standby", "Modern Standby", "Moderner Standby", "Suspensión moderna", "Veille moderne", "现代待机", "Совр. режим ожидания");
    /// <summary>
    /// S0_NotSupported, S0_Active and S0_Disabled are the three status words shown for Modern
    /// Standby.
    /// </summary>
    public static string S0_NotSupported   => T("nepodporuje", "not supported", "nicht unterstützt", "no compatible", "non pris en charge", "不支持", "не поддерживается");
    /// <summary>
    /// "S0" stays untranslated inside each language's word for active.
    /// </summary>
    public static string S0_Active         => T("aktivní (S0)", "active (S0)", "aktiv (S0)", "activo (S0)", "actif (S0)", "活动 (S0)", "активен (S0)");
    /// <summary>
    /// The status when Modern Standby exists but is switched off.
    /// </summary>
    public static string S0_Disabled       => T("zakázaný", "disabled", "deaktiviert", "desactivado", "désactivé", "已禁用", "отключён");

    /// <summary>
    /// S0_Disable and S0_Enable are the two button captions. Which one shows depends on the current
    /// S0 status.
    /// </summary>
    public static string S0_Disable => T("Zakázat", "Disable", "Deaktivieren", "Desactivar", "Désactiver", "禁用", "Отключить");
    /// <summary>
    /// The same text as BtnEnable in every language.
    /// </summary>
    public static string S0_Enable  => T("Povolit", "Enable", "Aktivieren", "Activar", "Activer", "启用", "Включить");
    /// <summary>
    /// Shown when the process can't change Modern Standby. S0AdminTooltip gives the longer
    /// explanation.
    /// </summary>
    public static string S0_Admin   => T("Nutná práva správce", "Administrator rights required", "Administratorrechte erforderlich", "Se requieren derechos de administrador", "Droits d'administrateur requis", "需要管理员权限", "Требуются права администратора");

    /// <summary>
    /// The caption while the lock is off, which offers to turn it on. Guard_On is the caption while
    /// it is active.
    /// </summary>
    public static string Guard_Off => T("Zakázat uspání a vypnutí", "Prevent sleep & shutdown", "Ruhezustand und Herunterfahren verhindern", "Evitar suspensión y apagado", "Empêcher la veille et l'arrêt", "阻止睡眠与关机", "Предотвратить сон и выключение");
    /// <summary>
    /// The caption while the sleep and shutdown lock is active. Clicking releases it.
    /// </summary>
    public static string Guard_On  => T("Zámek zapnutý - klikni pro zrušení", "Lock on - click to release", "Sperre aktiv - zum Lösen klicken", "Bloqueo activado - clic para liberar", "Verrou activ - cliquer pour libérer", "锁定已开启 - 点击解除", "Блокировка включена - нажмите для снятия");

    // Состояния внутри панели настроек
    public static string Loading      => T("načítám…", "loading…", "lädt…", "cargando…", "chargement…", "加载中…", "загрузка…");
    /// <summary>
    /// Loading, Saving, Err and SavedAt are short status words for the power settings panel.
    /// </summary>
    public static string Saving       => T("ukládám...", "saving...", "speichern...", "guardando...", "enregistrement...", "正在保存...", "сохранение...");
    /// <summary>
    /// A single word for a failed step, shown in the panel.
    /// </summary>
    public static string Err          => T("chyba", "error", "Fehler", "error", "erreur", "错误", "ошибка");
    /// <summary>
    /// Means "saved". In the panel it marks a finished write.
    /// </summary>
    public static string SavedAt      => T("uloženo", "saved", "gespeichert", "guardado", "enregistré", "已保存", "сохранено");
    /// <summary>
    /// Shown when the current power values could not be read.
    /// </summary>
    public static string CantLoad     => T("nelze načíst", "cannot load", "kann nicht geladen werden", "no se puede cargar", "impossible de charger", "无法加载", "не удалось загрузить");
    /// <summary>
    /// "Five values" are the two monitor timeouts, the two sleep timeouts and the lid action. The
    /// tooltips MonAc, MonDc, SleepAc, SleepDc and Lid below describe them in that order.
    /// </summary>
    public static string ApplyTooltip => T("Zapíše pět hodnot výše do aktuálního schématu napájení Windows.", "Writes the five values above to the current Windows power scheme.", "Schreibt die fünf Werte oben in das aktuelle Windows-Energieschema.", "Escribe los cinco valores anteriores en el plan de energía actual de Windows.", "Écrit les cinq valeurs ci-dessus dans le schéma d'alimentation Windows actuel.", "将上面的五个值写入当前的 Windows 电源方案。", "Записывает пять значений выше в текущую схему питания Windows.");

    /// <summary>
    /// MonAcTooltip and MonDcTooltip describe the display-off timeout on mains power and on
    /// battery.
    /// </summary>
    public static string MonAcTooltip     => T("Po jak dlouhé nečinnosti Windows zhasnou monitory. PC běží dál.", "After how long idle Windows turns off the monitors. PC keeps running.", "Nach welcher Zeit der Inaktivität Windows die Monitore ausschaltet. Der PC läuft weiter.", "Después de cuánto tiempo de inactividad Windows apaga los monitores. El PC sigue funcionando.", "Après combien de temps d'inactivité Windows éteint les moniteurs. Le PC continue de tourner.", "空闲多长时间后 Windows 关闭显示器。电脑继续运行。", "После какого времени бездействия Windows выключает мониторы. ПК продолжает работать.");
    /// <summary>
    /// The battery version of MonAcTooltip, written as "same as above".
    /// </summary>
    public static string MonDcTooltip     => T("Totéž při běhu na baterii.", "Same when running on battery.", "Dasselbe bei Akkubetrieb.", "Lo mismo cuando funciona con batería.", "Idem sur batterie.", "电池供电时相同。", "То же при работе от батареи.");
    /// <summary>
    /// The inner quotes are escaped with backslashes so that the Windows setting name "Sleep after"
    /// shows in quotation marks in every language.
    /// </summary>
    public static string SleepAcTooltip   => T("Běžný spánek Windows (\"Sleep after\") - po jak dlouhé nečinnosti PC usne, když je zapojený do zásuvky. Se sítí/internetem to nemá nic společného.", "Regular Windows sleep (\"Sleep after\") - after how long idle the PC sleeps when plugged in. Nothing to do with network/internet.", "Normaler Windows-Standby (\"Sleep after\") - nach wie langer Inaktivität der PC schläft, wenn er am Netz hängt. Hat nichts mit Netzwerk/Internet zu tun.", "Suspensión normal de Windows (\"Sleep after\") - tras cuánto tiempo de inactividad el PC se suspende cuando está enchufado. No tiene nada que ver con red/internet.", "Mise en veille Windows normale (\"Sleep after\") - après combien de temps d'inactivité le PC se met en veille sur secteur. Sans rapport avec le réseau/internet.", "常规 Windows 睡眠（\"Sleep after\"）——插电时空闲多长时间后电脑睡眠。与网络/互联网无关。", "Обычный сон Windows (\"Sleep after\") - после какого времени бездействия ПК засыпает, когда подключён к сети. Ничего общего с сетью/интернетом.");
    /// <summary>
    /// Explains that Windows keeps the mains and battery values separately, so both have to be set.
    /// </summary>
    public static string SleepDcTooltip   => T("Totéž při běhu na baterii. Windows obě hodnoty ukládají zvlášť, jedna společná neexistuje.", "Same on battery. Windows stores both values separately; there is no single shared one.", "Dasselbe bei Akku. Windows speichert beide Werte getrennt; einen gemeinsamen gibt es nicht.", "Lo mismo con batería. Windows guarda ambos valores por separado; no hay uno común.", "Idem sur batterie. Windows enregistre les deux valeurs séparément ; il n'y en a pas une commune.", "电池供电时相同。Windows 分别保存这两个值，没有共用的。", "То же на батарее. Windows хранит оба значения раздельно; общего не существует.");
    /// <summary>
    /// Tells the user that the lid action covers both power sources.
    /// </summary>
    public static string LidTooltip       => T("Co Windows udělají po zavření víka notebooku (platí pro zásuvku i baterii).", "What Windows does when the laptop lid closes (applies to AC and battery).", "Was Windows beim Schließen des Notebook-Deckels tut (gilt für Netz und Akku).", "Qué hace Windows al cerrar la tapa del portátil (se aplica a corriente y batería).", "Ce que fait Windows à la fermeture du capot de l'ordinateur portable (valable sur secteur et batterie).", "合上笔记本电脑盖子时 Windows 的操作（适用于电源和电池）。", "Что делает Windows при закрытии крышки ноутбука (действует для сети и батареи).");
    /// <summary>
    /// Used in place of the battery tooltips on a machine without a battery.
    /// </summary>
    public static string NoBatteryTooltip => T("Totéž při běhu na baterii. Tenhle počítač baterii nemá, takže se to neprojeví.", "Same on battery. This PC has no battery, so it won't apply.", "Dasselbe bei Akku. Dieser PC hat keinen Akku, es wird also nicht wirksam.", "Lo mismo con batería. Este PC no tiene batería, así que no se aplicará.", "Idem sur batterie. Ce PC n'a pas de batterie, donc cela ne s'applique pas.", "电池供电时相同。这台电脑没有电池，因此不适用。", "То же на батарее. У этого ПК нет батареи, поэтому не применится.");
    /// <summary>
    /// Mentions two commands of the Windows powercfg tool: /a, which lists the available sleep
    /// states, and /hibernate on, which turns hibernation on.
    /// </summary>
    public static string HibernateOffTooltip => T("Pozor: hibernace je vypnutá (powercfg /a hlásí 'not enabled'). Volba Hibernovat neudělá nic - zapni ji powercfg /hibernate on jako správce.", "Note: hibernate is disabled (powercfg /a reports 'not enabled'). The Hibernate option does nothing - enable it with powercfg /hibernate on as administrator.", "Achtung: Ruhezustand ist deaktiviert (powercfg /a meldet 'not enabled'). Die Option \"Ruhezustand\" bewirkt nichts - aktiviere sie mit powercfg /hibernate on als Administrator.", "Atención: la hibernación está desactivada (powercfg /a indica 'not enabled'). La opción Hibernar no hace nada: actívala con powercfg /hibernate on como administrador.", "Attention : l'hibernation est désactivée (powercfg /a signale 'not enabled'). L'option Hiberner ne fait rien - activez-la avec powercfg /hibernate on en tant qu'administrateur.", "注意：休眠已禁用（powercfg /a 报告“not enabled”）。“休眠”选项不起作用 - 请以管理员身份用 powercfg /hibernate on 启用。", "Внимание: гибернация отключена (powercfg /a сообщает 'not enabled'). Вариант «Гибернация» ничего не делает - включите его командой powercfg /hibernate on от имени администратора.");
    /// <summary>
    /// States that the lid value is written to all power schemes, even when this machine does not
    /// show the row.
    /// </summary>
    public static string LidNoLidTooltip  => T("Hodnota se zapíše do všech schémat, i když tento režim ji teď neukazuje.", "The value is written to all schemes even if this mode doesn't show it now.", "Der Wert wird in alle Schemas geschrieben, auch wenn dieser Modus ihn gerade nicht anzeigt.", "El valor se escribirá en todos los planes, aunque este modo no lo muestre ahora.", "La valeur est écrite dans tous les schémas, même si ce mode ne l'affiche pas actuellement.", "该值将写入所有方案，即使此模式当前不显示它。", "Значение записывается во все схемы, даже если этот режим сейчас его не показывает.");

    /// <summary>
    /// Chk_Autostart and Chk_Mini are captions for two checkboxes in the app section.
    /// </summary>
    public static string Chk_Autostart => T("Spouštět s Windows (do ikony)", "Start with Windows (to tray)", "Mit Windows starten (in die Taskleiste)", "Iniciar con Windows (a la bandeja)", "Démarrer avec Windows (dans la barre d'état système)", "随 Windows 启动（到托盘）", "Запускать с Windows (в трей)");
    /// <summary>
    /// The caption for the small countdown shown near the taskbar clock.
    /// </summary>
    public static string Chk_Mini      => T("Odpočet u hodin", "Countdown near clock", "Countdown neben der Uhr", "Cuenta atrás junto al reloj", "Compte à rebours près de l'horloge", "时钟旁的倒计时", "Обратный отсчёт у часов");
    /// <summary>
    /// The doubled backslashes are C# escapes, so the user sees HKCU\...\Run, the per-user Windows
    /// startup key.
    /// </summary>
    public static string AutostartTooltip => T("Přidá PC Timer do HKCU\\...\\Run a při startu Windows ho spustí rovnou minimalizovaný do ikony u hodin.", "Adds PC Timer to HKCU\\...\\Run and starts it minimized to the tray on Windows startup.", "Fügt PC Timer zu HKCU\\...\\Run hinzu und startet ihn beim Windows-Start minimiert in die Taskleiste.", "Añade PC Timer a HKCU\\...\\Run y lo inicia minimizado en la bandeja al iniciar Windows.", "Ajoute PC Timer à HKCU\\...\\Run et le démarre réduit dans la barre d'état système au démarrage de Windows.", "将 PC Timer 添加到 HKCU\\...\\Run，并在 Windows 启动时将其最小化启动到托盘。", "Добавляет PC Timer в HKCU\\...\\Run и запускает его свёрнутым в трей при запуске Windows.");
    /// <summary>
    /// Describes when the small countdown appears: only while minimized with something scheduled.
    /// It also says the countdown can be dragged and that clicking it restores the window.
    /// </summary>
    public static string MiniTooltip      => T("Když je aplikace minimalizovaná a něco je naplánováno, ukáže u hodin malý odpočet. Jde přetáhnout myší, klikem se okno vrátí. Vypnuto = zůstane jen ikona u hodin.", "When minimized with something scheduled, shows a small countdown near the clock. Drag it with the mouse, click to restore the window. Off = only the tray icon remains.", "Wenn die Anwendung minimiert ist und etwas geplant ist, zeigt sie einen kleinen Countdown neben der Uhr. Mit der Maus ziehbar, Klick stellt das Fenster wieder her. Aus = nur das Taskleistensymbol bleibt.", "Cuando la aplicación está minimizada y hay algo programado, muestra una pequeña cuenta atrás junto al reloj. Se puede arrastrar con el ratón; un clic restaura la ventana. Desactivado: solo queda el icono de la bandeja.", "Lorsque l'application est réduite et que quelque chose est planifié, affiche un petit compte à rebours près de l'horloge. Déplaçable à la souris, un clic restaure la fenêtre. Désactivé = seule l'icône de la barre d'état système reste.", "当应用最小化且已安排计划时，在时钟旁显示一个小倒计时。可用鼠标拖动，单击恢复窗口。关闭 = 仅保留托盘图标。", "Когда приложение свёрнуто и что-то запланировано, показывает маленький обратный отсчёт у часов. Можно перетаскивать мышью, щелчок возвращает окно. Выкл = остаётся только значок в трее.");

    /// <summary>
    /// Only the words around the credit are translated. The credit and the web address are the same
    /// in every language.
    /// </summary>
    public static string Footer    => T("Vytvořil Alex Sample  ·  www.sample-tools.example", "Created by Alex Sample  ·  www.sample-tools.example", "Erstellt von Alex Sample  ·  www.sample-tools.example", "Creado por Alex Sample  ·  www.sample-tools.example", "Créé par Alex Sample  ·  www.sample-tools.example", "作者 Alex Sample  ·  www.sample-tools.example", "Создал Alex Sample  ·  www.sample-tools.example");
    /// <summary>
    /// The same address as in Footer, inside a translated "open" phrase.
    /// </summary>
    public static string FooterTooltip => T("Otevřít www.sample-tools.example", "Open www.sample-tools.example", "www.sample-tools.example öffnen", "Abrir www.sample-tools.example", "Ouvrir www.sample-tools.example", "打开 www.sample-tools.example", "Открыть www.sample-tools.example");

    // Продолжительности
    public static string TimeoutNever => T("Nikdy", "Never", "Nie", "Nunca", "Jamais", "从不", "Никогда");

    // Tray
    public static string Tray_Open    => T("Otevřít", "Open", "Öffnen", "Abrir", "Ouvrir", "打开", "Открыть");
    /// <summary>
    /// The text is the same as Flyout_AllOff and Mon_AllOff in every language.
    /// </summary>
    public static string Tray_MonOff  => T("Zhasnout všechny monitory", "Turn off all monitors", "Alle Monitore ausschalten", "Apagar todos los monitores", "Éteindre tous les moniteurs", "关闭所有显示器", "Выключить все мониторы");
    /// <summary>
    /// Tray_Cancel is a tray menu entry that cancels whatever is scheduled.
    /// </summary>
    public static string Tray_Cancel  => T("Zrušit naplánované", "Cancel scheduled", "Geplantes abbrechen", "Cancelar programado", "Annuler la planification", "取消已安排的计划", "Отменить запланированное");
    /// <summary>
    /// The text is the same as Flyout_Exit.
    /// </summary>
    public static string Tray_Exit    => T("Vypnout aplikaci", "Exit application", "Anwendung beenden", "Salir de la aplicación", "Quitter l'application", "退出应用", "Выйти из приложения");
    /// <summary>
    /// The lower-case form of State_Nothing.
    /// </summary>
    public static string Tray_Nothing => T("nic není naplánováno", "nothing scheduled", "nichts geplant", "nada programado", "rien de planifié", "未安排任何计划", "ничего не запланировано");

    // Выбор языка
    public static string LangTitle    => T("Vyberte jazyk / Choose language", "Choose language", "Sprache wählen", "Elegir idioma", "Choisir la langue", "选择语言", "Выберите язык");
    /// <summary>
    /// This subtitle appears when the language is first chosen. It tells the user the language can
    /// be changed again later.
    /// </summary>
    public static string LangSubtitle => T("Jazyk lze kdykoliv změnit v aplikaci dole u vlajky.", "You can change the language anytime at the bottom of the app.", "Die Sprache kann jederzeit unten in der App geändert werden.", "Puedes cambiar el idioma en cualquier momento abajo en la aplicación.", "Vous pouvez changer de langue à tout moment en bas de l'application.", "您可以随时在应用底部更改语言。", "Язык можно изменить в любой момент внизу приложения.");
    /// <summary>
    /// Ends with a space so a language name can be joined on directly, e.g. "Language changed to "
    /// + LangName(Lang.DE) gives "Language changed to Deutsch". The prefix comes out in whichever
    /// language Current holds when it is read.
    /// </summary>
    public static string LangChanged  => T("Jazyk změněn na ", "Language changed to ", "Sprache geändert auf ", "Idioma cambiado a ", "Langue changée en ", "语言已更改为 ", "Язык изменён на ");

    // Сообщения и диалоги
    public static string AlreadyRunning    => T("Aplikace PCTimer & Monitor Controll už běží.", "PCTimer & Monitor Controll is already running.", "PCTimer & Monitor Controll läuft bereits.", "PCTimer & Monitor Controll ya se está ejecutando.", "PCTimer & Monitor Controll est déjà en cours d'exécution.", "PCTimer & Monitor Controll 已在运行。", "PCTimer & Monitor Controll уже запущено.");
    /// <summary>
    /// Error prefixes such as this one end with a colon, so the error detail can follow after them.
    /// The French text puts a space before the colon, as French typography requires.
    /// </summary>
    public static string AutostartError    => T("Autostart se nepodařilo nastavit:", "Failed to set autostart:", "Autostart konnte nicht eingerichtet werden:", "No se pudo configurar el inicio automático:", "Impossible de configurer le démarrage automatique :", "无法设置开机自动启动：", "Не удалось настроить автозапуск:");
    /// <summary>
    /// The tooltip for machines that have no Modern Standby and use S3 sleep.
    /// </summary>
    public static string S0NotSupportedTooltip => T("Tenhle počítač Modern Standby nezná, používá klasický spánek S3.", "This PC doesn't know Modern Standby; it uses classic S3 sleep.", "Dieser PC kennt Modernen Standby nicht, er verwendet den klassischen S3-Schlaf.", "Este PC no conoce la suspensión moderna; usa la suspensión clásica S3.", "Ce PC ne connaît pas la veille moderne ; il utilise la veille classique S3.", "这台电脑不支持现代待机，使用传统 S3 睡眠。", "Этот ПК не поддерживает современный режим ожидания, он использует классический S3-сон.");
    /// <summary>
    /// "\r\n" is a Windows line break, so the tooltip shows the registry path on one line and the
    /// note about restarting on the next. The registry path appears with single backslashes.
    /// </summary>
    public static string S0EnableTooltip   => T("Zapíše PlatformAoAcOverride do HKLM\\SYSTEM\\CurrentControlSet\\Control\\Power.\r\nProjeví se až po restartu počítače.", "Writes PlatformAoAcOverride to HKLM\\SYSTEM\\CurrentControlSet\\Control\\Power.\r\nTakes effect after restarting the PC.", "Schreibt PlatformAoAcOverride in HKLM\\SYSTEM\\CurrentControlSet\\Control\\Power.\r\nWird erst nach dem Neustart des PCs wirksam.", "Escribe PlatformAoAcOverride en HKLM\\SYSTEM\\CurrentControlSet\\Control\\Power.\r\nSurtirá efecto tras reiniciar el PC.", "Écrit PlatformAoAcOverride dans HKLM\\SYSTEM\\CurrentControlSet\\Control\\Power.\r\nNe prend effet qu'après le redémarrage du PC.", "将 PlatformAoAcOverride 写入 HKLM\\SYSTEM\\CurrentControlSet\\Control\\Power。\r\n重启电脑后生效。", "Записывает PlatformAoAcOverride в HKLM\\SYSTEM\\CurrentControlSet\\Control\\Power.\r\nВступит в силу после перезагрузки ПК.");
    /// <summary>
    /// The first line says why the option is locked, and the second says how to unlock it.
    /// </summary>
    public static string S0AdminTooltip    => T("Modern Standby se přepíná zápisem do HKLM, na to aplikace nemá právo.\r\nSpusť PC Timer pravým tlačítkem jako správce a volba se odemkne.", "Modern Standby is toggled by writing to HKLM, which this app cannot do.\r\nRun PC Timer as administrator and the option unlocks.", "Moderner Standby wird durch Schreiben in HKLM umgeschaltet, dazu hat die Anwendung kein Recht.\r\nStarte PC Timer als Administrator, damit die Option freigeschaltet wird.", "La suspensión moderna se cambia escribiendo en HKLM; la aplicación no tiene permiso para ello.\r\nEjecuta PC Timer como administrador y la opción se desbloqueará.", "La veille moderne se bascule en écrivant dans HKLM, ce que l'application ne peut pas faire.\r\nExécutez PC Timer en tant qu'administrateur pour déverrouiller l'option.", "现代待机 通过写入 HKLM 切换，应用无权进行。\r\n以管理员身份运行 PC Timer 即可解锁该选项。", "Современный режим ожидания переключается записью в HKLM, на это у приложения нет прав.\r\nЗапустите PC Timer от имени администратора, и опция разблокируется.");
    /// <summary>
    /// S0WriteError is the prefix for a failed write of the Modern Standby registry value.
    /// </summary>
    public static string S0WriteError      => T("Zápis do registru se nepovedl:", "Failed to write to the registry:", "Schreiben in die Registrierung fehlgeschlagen:", "No se pudo escribir en el registro:", "Échec de l'écriture dans le registre :", "写入注册表失败：", "Не удалось записать в реестр:");
    /// <summary>
    /// Confirms the change and notes that it needs a restart.
    /// </summary>
    public static string S0Done            => T("Hotovo. Projeví se po restartu počítače.", "Done. Takes effect after restarting the PC.", "Erledigt. Wird nach dem Neustart des PCs wirksam.", "Hecho. Surtirá efecto tras reiniciar el PC.", "Terminé. Prend effet après le redémarrage du PC.", "完成。重启电脑后生效。", "Готово. Вступит в силу после перезагрузки ПК.");
    /// <summary>
    /// PowerApplyError is followed by error details. PowerApplyErrorHint gives likely causes.
    /// </summary>
    public static string PowerApplyError   => T("Nastavení napájení se nepodařilo změnit:", "Failed to change power settings:", "Energieeinstellungen konnten nicht geändert werden:", "No se pudieron cambiar los ajustes de energía:", "Impossible de modifier les paramètres d'alimentation :", "无法更改电源设置：", "Не удалось изменить параметры питания:");
    /// <summary>
    /// Lists the usual causes: administrator rights or a locked company policy.
    /// </summary>
    public static string PowerApplyErrorHint => T("Některá schémata jdou měnit jen jako správce, nebo je zamknutá firemní politika.", "Some schemes can only be changed as administrator, or are locked by company policy.", "Einige Schemas können nur als Administrator geändert werden, oder sie sind durch Firmenrichtlinien gesperrt.", "Algunos planes solo se pueden cambiar como administrador, o están bloqueados por la política de la empresa.", "Certains schémas ne peuvent être modifiés qu'en tant qu'administrateur, ou sont verrouillés par la politique de l'entreprise.", "某些方案只能以管理员身份更改，或被公司策略锁定。", "Некоторые схемы можно менять только от имени администратора, либо они заблокированы корпоративной политикой.");
    /// <summary>
    /// Double "\r\n" pairs leave an empty line between paragraphs. The message warns that switching
    /// off the last lit display, the one with the window on it, would leave nothing visible to turn
    /// it back on with.
    /// </summary>
    public static string BlindLast         => T("Tohle je poslední svítící monitor a je na něm ovládání PC Timeru.\r\n\r\nKdyby zhasl, neměl bys ho čím rozsvítit zpátky - jednotlivé monitory se probouzí jenom tlačítkem v aplikaci, pohyb myši na ně nefunguje.\r\n\r\nNa odchod od počítače použij \"Zhasnout všechny monitory\", ty se pohybem myši probudí.", "This is the last lit monitor and PC Timer is on it.\r\n\r\nIf it turned off you couldn't turn it back on - individual monitors only wake by a button in the app, moving the mouse won't wake them.\r\n\r\nTo leave the PC use \"Turn off all monitors\" - those wake with mouse movement.", "Dies ist der letzte eingeschaltete Monitor und PC Timer befindet sich darauf.\r\n\r\nWenn er ausginge, könntest du ihn nicht wieder einschalten - einzelne Monitore werden nur mit einer Taste in der Anwendung geweckt, Mausbewegung funktioniert bei ihnen nicht.\r\n\r\nZum Verlassen des PCs nutze \"Alle Monitore ausschalten\" - die werden durch Mausbewegung geweckt.", "Este es el último monitor encendido y PC Timer está en él.\r\n\r\nSi se apagara, no podrías volver a encenderlo: los monitores individuales solo se despiertan con un botón de la aplicación; mover el ratón no funciona.\r\n\r\nPara alejarte del PC usa \"Apagar todos los monitores\", que se despiertan con el ratón.", "Ceci est le dernier moniteur allumé et PC Timer s'y trouve.\r\n\r\nS'il s'éteignait, tu ne pourrais pas le rallumer - les moniteurs individuels ne se réveillent qu'avec un bouton de l'application, bouger la souris ne fonctionne pas sur eux.\r\n\r\nPour quitter le PC utilise \"Éteindre tous les moniteurs\" - ceux-ci se réveillent avec la souris.", "这是最后一个亮着的显示器，PC Timer 就在它上面。\r\n\r\n如果它关了，你无法再打开它 - 单个显示器只能用应用中的按钮唤醒，移动鼠标对它们无效。\r\n\r\n离开电脑时请使用“关闭所有显示器”，它们会随着鼠标移动唤醒。", "Это последний горящий монитор, и на нём находится PC Timer.\r\n\r\nЕсли он погаснет, его нечем включить обратно - отдельные мониторы просыпаются только кнопкой в приложении, движение мыши на них не работает.\r\n\r\nПри уходе от ПК используйте «Выключить все мониторы» - они просыпаются от движения мыши.");
    /// <summary>
    /// {0} is a placeholder for the monitor's name, so the text has to go through string.Format
    /// before it is shown. The quotes around it are escaped quote characters.
    /// </summary>
    public static string WarnDdcNo         => T("Monitor \"{0}\" nehlásí DDC/CI, takže ho nejde zhasnout samostatně.\r\n\r\nBývá to u notebookových panelů a u monitorů, kde je DDC/CI vypnuté v jejich vlastním menu.", "Monitor \"{0}\" does not report DDC/CI, so it cannot be turned off individually.\r\n\r\nThis is common on laptop panels and monitors where DDC/CI is disabled in their own menu.", "Monitor \"{0}\" meldet kein DDC/CI, daher kann er nicht separat ausgeschaltet werden.\r\n\r\nDies kommt oft bei Notebook-Panels und Monitoren vor, bei denen DDC/CI in ihrem eigenen Menü deaktiviert ist.", "El monitor \"{0}\" no informa de DDC/CI, por lo que no se puede apagar individualmente.\r\n\r\nEs habitual en paneles de portátiles y en monitores donde DDC/CI está desactivado en su propio menú.", "Le moniteur \"{0}\" ne signale pas DDC/CI, il ne peut donc pas être éteint individuellement.\r\n\r\nCela arrive souvent sur les panneaux d'ordinateurs portables et les moniteurs où DDC/CI est désactivé dans leur propre menu.", "显示器“{0}”不支持 DDC/CI，因此无法单独关闭。\r\n\r\n在笔记本面板和在其菜单中禁用了 DDC/CI 的显示器上很常见。", "Монитор «{0}» не сообщает DDC/CI, поэтому его нельзя выключить отдельно.\r\n\r\nЭто часто бывает у панелей ноутбуков и у мониторов, где DDC/CI отключено в их собственном меню.");
    /// <summary>
    /// Shown when a DDC/CI command is sent and the monitor refuses it.
    /// </summary>
    public static string WarnDdcRefused    => T("Monitor příkaz odmítl. Zkontroluj, jestli má ve svém menu zapnuté DDC/CI.", "The monitor refused the command. Check whether DDC/CI is enabled in its menu.", "Der Monitor hat den Befehl abgelehnt. Prüfe, ob DDC/CI in seinem Menü aktiviert ist.", "El monitor rechazó el comando. Comprueba si DDC/CI está activado en su menú.", "Le moniteur a refusé la commande. Vérifiez si DDC/CI est activé dans son menu.", "显示器拒绝了命令。请检查其菜单中是否已启用 DDC/CI。", "Монитор отклонил команду. Проверьте, включено ли DDC/CI в его меню.");

    /// <summary>
    /// TaskDescSleep, TaskDescShutdown and TaskDescRestart are short noun phrases, one for each of
    /// the three actions.
    /// </summary>
    public static string TaskDescSleep    => T("Uspání PC", "PC sleep", "PC-Standby", "Suspensión del PC", "Veille du PC", "电脑睡眠", "Сон ПК");
    /// <summary>
    /// The noun phrase for the shutdown action.
    /// </summary>
    public static string TaskDescShutdown => T("Vypnutí PC", "PC shutdown", "PC herunterfahren", "Apagado del PC", "Arrêt du PC", "电脑关机", "Выключение ПК");
    /// <summary>
    /// The noun phrase for the restart action.
    /// </summary>
    public static string TaskDescRestart  => T("Restart PC", "PC restart", "PC neu starten", "Reinicio del PC", "Redémarrage du PC", "电脑重启", "Перезагрузка ПК");
    /// <summary>
    /// Has only a trailing space, for putting in front of a time. AtSep and AtSmall put spaces on
    /// both sides.
    /// </summary>
    public static string AtPrefix => T("v ", "at ", "um ", "a las ", "à ", "于 ", "в ");

    /// <summary>
    /// BtnReplace and BtnKeepOriginal answer ScheduleAsk.
    /// </summary>
    public static string BtnReplace       => T("Nahradit", "Replace", "Ersetzen", "Reemplazar", "Remplacer", "替换", "Заменить");
    /// <summary>
    /// The "keep the existing schedule" answer to ScheduleAsk.
    /// </summary>
    public static string BtnKeepOriginal  => T("Nechat původní", "Keep original", "Original behalten", "Mantener el original", "Garder l'original", "保留原来的", "Оставить прежний");
    /// <summary>
    /// BtnLeaveRunning, BtnCancelAction and BtnDontClose line up with the question posed by
    /// CloseAsk.
    /// </summary>
    public static string BtnLeaveRunning  => T("Nechat běžet", "Leave running", "Weiterlaufen lassen", "Dejar en ejecución", "Laisser tourner", "让它运行", "Оставить работать");
    /// <summary>
    /// One of the answers to CloseAsk: cancel the scheduled action.
    /// </summary>
    public static string BtnCancelAction  => T("Zrušit akci", "Cancel action", "Aktion abbrechen", "Cancelar acción", "Annuler l'action", "取消操作", "Отменить действие");
    /// <summary>
    /// Another answer to CloseAsk: keep the application open.
    /// </summary>
    public static string BtnDontClose     => T("Nezavírat", "Don't close", "Nicht schließen", "No cerrar", "Ne pas fermer", "不要关闭", "Не закрывать");
    /// <summary>
    /// BtnMoveAndOff and BtnKeepOn answer BlindMoveMsg.
    /// </summary>
    public static string BtnMoveAndOff    => T("Přesunout a zhasnout", "Move and turn off", "Verschieben und ausschalten", "Mover y apagar", "Déplacer et éteindre", "移动并关闭", "Переместить и выключить");
    /// <summary>
    /// The answer to BlindMoveMsg that leaves the monitor on.
    /// </summary>
    public static string BtnKeepOn        => T("Nechat svítit", "Keep it on", "Angeschaltet lassen", "Dejarlo encendido", "Le laisser allumé", "保持开启", "Оставить включённым");
    /// <summary>
    /// BtnCancelActionLock and BtnKeepScheduled answer GuardAsk.
    /// </summary>
    public static string BtnCancelActionLock => T("Zrušit akci a zamknout", "Cancel action and lock", "Aktion abbrechen und sperren", "Cancelar acción y bloquear", "Annuler l'action et verrouiller", "取消操作并锁定", "Отменить действие и заблокировать");
    /// <summary>
    /// The answer to GuardAsk that keeps the schedule and does not lock.
    /// </summary>
    public static string BtnKeepScheduled => T("Nechat naplánované", "Keep scheduled", "Geplant lassen", "Mantener programado", "Garder la planification", "保留已安排的计划", "Оставить запланированное");
    /// <summary>
    /// BtnDisable and BtnEnable have the same text as S0_Disable and S0_Enable, for use in dialogs.
    /// </summary>
    public static string BtnDisable       => T("Zakázat", "Disable", "Deaktivieren", "Desactivar", "Désactiver", "禁用", "Отключить");
    /// <summary>
    /// The dialog counterpart of S0_Enable.
    /// </summary>
    public static string BtnEnable        => T("Povolit", "Enable", "Aktivieren", "Activar", "Activer", "启用", "Включить");
    /// <summary>
    /// A neutral "leave it" answer for the S0 questions.
    /// </summary>
    public static string BtnKeep          => T("Nechat být", "Leave it", "Nicht ändern", "Dejarlo", "Laisser tel quel", "保持不变", "Оставить как есть");

    /// <summary>
    /// ScheduleError and DeleteError end with a colon so the failure detail can follow.
    /// </summary>
    public static string ScheduleError => T("Naplánování se nepovedlo:", "Scheduling failed:", "Planung fehlgeschlagen:", "No se pudo programar:", "Échec de la planification :", "安排失败：", "Не удалось запланировать:");
    /// <summary>
    /// The prefix for a failed cancellation.
    /// </summary>
    public static string DeleteError   => T("Zrušení se nepovedlo:", "Cancelling failed:", "Abbrechen fehlgeschlagen:", "No se pudo cancelar:", "Échec de l'annulation :", "取消失败：", "Не удалось отменить:");
    /// <summary>
    /// {0} is a placeholder for the name of the display the window will move to. The second
    /// paragraph explains why the order matters: if the window were not moved first, the button
    /// would end up on a display that is off.
    /// </summary>
    public static string BlindMoveMsg  => T("Zhasínáš monitor, na kterém je okno PC Timeru.\r\n\r\nZhasnutý monitor se pohybem myši neprobudí - musel bys kliknout na tlačítko, které by ti na něm zrovna zhaslo.\r\n\r\nPřesunu proto okno na {0} a teprve pak monitor zhasnu.", "You're turning off the monitor where PC Timer is.\r\n\r\nA turned-off monitor won't wake by mouse movement - you'd have to click the button that just turned it off.\r\n\r\nI'll move the window to {0} and then turn it off.", "Du schaltest den Monitor aus, auf dem sich das PC-Timer-Fenster befindet.\r\n\r\nEin ausgeschalteter Monitor wird nicht durch Mausbewegung geweckt - du müsstest auf eine Taste klicken, die gerade ausgeht.\r\n\r\nIch verschiebe daher das Fenster auf {0} und schalte dann den Monitor aus.", "Estás apagando el monitor en el que se encuentra la ventana de PC Timer.\r\n\r\nUn monitor apagado no se despierta moviendo el ratón: tendrías que hacer clic en un botón que se apagó.\r\n\r\nVoy a mover la ventana a {0} y luego apagaré el monitor.", "Tu éteins le moniteur sur lequel se trouve la fenêtre de PC Timer.\r\n\r\nUn moniteur éteint ne se réveille pas par mouvement de souris - tu devrais cliquer sur un bouton qui vient de s'éteindre.\r\n\r\nJe déplace donc la fenêtre sur {0} puis j'éteins le moniteur.", "你正在关闭 PC Timer 窗口所在的显示器。\r\n\r\n已关闭的显示器不会因移动鼠标而唤醒 - 你必须点击一个刚刚关掉的按钮。\r\n\r\n因此我会把窗口移到 {0}，然后再关闭显示器。", "Вы выключаете монитор, на котором находится окно PC Timer.\r\n\r\nВыключенный монитор не просыпается от движения мыши - вам пришлось бы нажать кнопку, которая только что погасла.\r\n\r\nПоэтому я перенесу окно на {0} и затем выключу монитор.");
    /// <summary>
    /// The tooltip while the lock is on. It says scheduling is disabled and the lock ends when the
    /// app closes.
    /// </summary>
    public static string GuardTooltipOn  => T("Windows nesmí samy usnout a hlásí PC Timer jako důvod, proč nejde vypnout.\r\nPlánování je zatím vypnuté. Zámek skončí zavřením aplikace.", "Windows won't sleep on its own and reports PC Timer as the reason shutdown is blocked.\r\nScheduling is disabled. The lock ends when the app closes.", "Windows darf nicht von selbst in den Standby gehen und meldet PC Timer als Grund, warum das Herunterfahren nicht möglich ist.\r\nDie Planung ist derzeit deaktiviert. Die Sperre endet beim Schließen der Anwendung.", "Windows no puede suspenderse solo e informa de PC Timer como motivo por el que no se puede apagar.\r\nLa programación está desactivada. El bloqueo termina al cerrar la aplicación.", "Windows ne doit pas se mettre en veille seul et signale PC Timer comme raison pour laquelle l'arrêt est bloqué.\r\nLa planification est désactivée. Le verrou prend fin à la fermeture de l'application.", "Windows 不会自行睡眠，并报告 PC Timer 是阻止关机的理由。\r\n安排计划目前被禁用。关闭应用后锁定结束。", "Windows не засыпает сам и сообщает PC Timer как причину, почему не отключается.\r\nПланирование отключено. Блокировка заканчивается при закрытии приложения.");
    /// <summary>
    /// The tooltip while the lock is off. It notes that the lock can't be combined with a scheduled
    /// action.
    /// </summary>
    public static string GuardTooltipOff => T("Zabrání samovolnému uspání (nečinnost, víko, tlačítko) a přihlásí se jako blokující aplikace při vypínání Windows. Platí jen dokud aplikace běží.\r\nNejde dohromady s naplánovanou akcí - na tu se aplikace zeptá.", "Prevents idle sleep (inactivity, lid, button) and reports as a blocking app during Windows shutdown. Applies only while the app runs.\r\nCannot combine with a scheduled action - the app will ask.", "Verhindert selbstständiges Standby-Versetzen (Inaktivität, Deckel, Taste) und meldet sich als blockierende Anwendung beim Herunterfahren von Windows. Gilt nur, solange die Anwendung läuft.\r\nNicht kombinierbar mit einer geplanten Aktion - dazu fragt die Anwendung.", "Evita la suspensión automática (inactividad, tapa, botón) y se registra como aplicación que bloquea el apagado de Windows. Solo aplica mientras se ejecute la aplicación.\r\nNo se puede combinar con una acción programada: la aplicación preguntará por ello.", "Empêche la mise en veille automatique (inactivité, capot, bouton) et se déclare comme application bloquante lors de l'arrêt de Windows. Valable uniquement tant que l'application tourne.\r\nIncompatible avec une action planifiée - l'application le demandera.", "阻止自动睡眠（不活动、合盖、按钮），并在 Windows 关机时登记为阻止应用。仅在应用运行时有效。\r\n不能与已安排的操作组合 - 应用会询问。", "Предотвращает самопроизвольный сон (бездействие, крышка, кнопка) и регистрируется как блокирующее приложение при выключении Windows. Действует только пока приложение работает.\r\nНе сочетается с запланированным действием - приложение спросит об этом.");
    /// <summary>
    /// A one-sentence reason naming PC Timer as the cause of the blocked sleep and shutdown. It is
    /// worded so it can be shown as the reason Windows reports.
    /// </summary>
    public static string GuardReason     => T("PC Timer má zapnutý zámek proti uspání a vypnutí.", "PC Timer has the sleep & shutdown lock on.", "PC Timer hat die Sperre gegen Standby und Herunterfahren aktiviert.", "PC Timer tiene activado el bloqueo contra suspensión y apagado.", "PC Timer a le verrou anti-veille et anti-arrêt activé.", "PC Timer 已开启阻止睡眠与关机的锁定。", "PC Timer включил блокировку от сна и выключения.");
    /// <summary>
    /// The confirmation before disabling S0. It names the registry value being written and warns
    /// that some machines may then not sleep at all.
    /// </summary>
    public static string S0DisableAsk      => T("Zakázat Modern Standby (S0)?\r\n\r\nZapíše se PlatformAoAcOverride = 0 do registru Windows a počítač se vrátí ke klasickému spánku S3. Projeví se až po restartu.\r\n\r\nPozor: na některých strojích je S0 jediný podporovaný režim a po zakázání pak neusnou vůbec. Zpátky to jde stejným tlačítkem.", "Disable Modern Standby (S0)?\r\n\r\nWrites PlatformAoAcOverride = 0 to the Windows registry and the PC returns to classic S3 sleep. Takes effect after restart.\r\n\r\nNote: on some machines S0 is the only supported mode and after disabling they won't sleep at all. The same button reverts it.", "Modernen Standby (S0) deaktivieren?\r\n\r\nEs wird PlatformAoAcOverride = 0 in die Windows-Registrierung geschrieben und der PC kehrt zum klassischen S3-Schlaf zurück. Wird erst nach dem Neustart wirksam.\r\n\r\nAchtung: Auf manchen Geräten ist S0 der einzige unterstützte Modus; nach dem Deaktivieren schlafen sie gar nicht. Mit derselben Taste geht es zurück.", "¿Desactivar la suspensión moderna (S0)?\r\n\r\nSe escribirá PlatformAoAcOverride = 0 en el registro de Windows y el PC volverá a la suspensión clásica S3. Surtirá efecto tras reiniciar.\r\n\r\nAtención: en algunas máquinas S0 es el único modo compatible y tras desactivarlo no dormirán. El mismo botón lo revierte.", "Désactiver la veille moderne (S0) ?\r\n\r\nPlatformAoAcOverride = 0 sera écrit dans le registre Windows et le PC reviendra à la veille classique S3. Prend effet après le redémarrage.\r\n\r\nAttention : sur certaines machines, S0 est le seul mode pris en charge et après désactivation elles ne dorment pas. Le même bouton restaure.", "禁用现代待机 (S0)？\r\n\r\n将向 Windows 注册表写入 PlatformAoAcOverride = 0，电脑恢复到传统 S3 睡眠。重启后生效。\r\n\r\n注意：在某些机器上 S0 是唯一受支持的模式，禁用后它们将无法睡眠。同一按钮可恢复。", "Отключить современный режим ожидания (S0)?\r\n\r\nБудет записано PlatformAoAcOverride = 0 в реестр Windows, и ПК вернётся к классическому S3-сну. Вступит в силу после перезагрузки.\r\n\r\nВнимание: на некоторых машинах S0 — единственный поддерживаемый режим, и после отключения они вообще не уснут. Той же кнопкой можно вернуть.");
    /// <summary>
    /// The reverse confirmation. It says the registry value is removed, not set to a different
    /// value.
    /// </summary>
    public static string S0EnableAsk       => T("Povolit Modern Standby (S0) zpět?\r\n\r\nSmaže se PlatformAoAcOverride z registru. Projeví se až po restartu.", "Re-enable Modern Standby (S0)?\r\n\r\nRemoves PlatformAoAcOverride from the registry. Takes effect after restart.", "Modernen Standby (S0) wieder aktivieren?\r\n\r\nPlatformAoAcOverride wird aus der Registrierung entfernt. Wird erst nach dem Neustart wirksam.", "¿Volver a activar la suspensión moderna (S0)?\r\n\r\nSe eliminará PlatformAoAcOverride del registro. Surtirá efecto tras reiniciar.", "Réactiver la veille moderne (S0) ?\r\n\r\nPlatformAoAcOverride est supprimé du registre. Prend effet après le redémarrage.", "重新启用现代待机 (S0)？\r\n\r\n将从注册表删除 PlatformAoAcOverride。重启后生效。", "Снова включить современный режим ожидания (S0)?\r\n\r\nБудет удалён PlatformAoAcOverride из реестра. Вступит в силу после перезагрузки.");
    /// <summary>
    /// {0}, {1} and {2} are placeholders for the action, the time and the time left, e.g. from
    /// ActionName, a formatted time and Remaining.
    /// </summary>
    public static string GuardAsk          => T("Je naplánováno: {0} v {1} (za {2}).\r\n\r\nZámek tuhle akci nezastaví - brání jen samovolnému uspání z nečinnosti a hlásí se jako blokující při vypínání Windows. Naplánovaná akce je výslovný příkaz a proběhne i tak.\r\n\r\nZrušit ji a zamknout?", "Scheduled: {0} at {1} (in {2}).\r\n\r\nThe lock won't stop it - it only prevents idle sleep and reports as blocking during Windows shutdown. A scheduled action is an explicit command and runs anyway.\r\n\r\nCancel it and lock?", "Geplant: {0} um {1} (in {2}).\r\n\r\nDie Sperre stoppt diese Aktion nicht - sie verhindert nur das selbstständige Standby-Versetzen und meldet sich als blockierend beim Herunterfahren von Windows. Eine geplante Aktion ist ein ausdrücklicher Befehl und läuft trotzdem.\r\n\r\nAbbrechen und sperren?", "Programado: {0} a las {1} (en {2}).\r\n\r\nEl bloqueo no detiene esta acción: solo evita la suspensión automática por inactividad y se informa como bloqueante al apagar Windows. Una acción programada es un comando explícito y se ejecuta igualmente.\r\n\r\n¿Cancelarla y bloquear?", "Planifié : {0} à {1} (dans {2}).\r\n\r\nLe verrou n'arrête pas cette action - il empêche seulement la veille automatique par inactivité et se signale comme bloquant à l'arrêt de Windows. Une action planifiée est une commande explicite et s'exécute quand même.\r\n\r\nL'annuler et verrouiller ?", "已安排：{0} 于 {1}（{2} 后）。\r\n\r\n锁定不会阻止此操作 - 它只防止因不活动而自动睡眠，并在 Windows 关机时报告为阻止项。已安排的操作是明确的命令，仍会执行。\r\n\r\n取消并锁定？", "Запланировано: {0} в {1} (через {2}).\r\n\r\nБлокировка не остановит это действие - она предотвращает лишь самопроизвольный сон из-за бездействия и сообщается как блокирующая при выключении Windows. Запланированное действие — явная команда и всё равно выполнится.\r\n\r\nОтменить её и заблокировать?");
    /// <summary>
    /// Placeholders {0} to {2} describe the existing schedule, and {3} and {4} describe the new
    /// one. The new entry has no "time left" slot. Leading spaces indent both entries.
    /// </summary>
    public static string ScheduleAsk       => T("Už je naplánováno:\r\n\r\n    {0}  v  {1}   (za {2})\r\n\r\nNahradit tím novým?\r\n\r\n    {3}  v  {4}", "Already scheduled:\r\n\r\n    {0}  at  {1}   (in {2})\r\n\r\nReplace it with the new one?\r\n\r\n    {3}  at  {4}", "Bereits geplant:\r\n\r\n    {0}  um  {1}   (in {2})\r\n\r\nDurch das neue ersetzen?\r\n\r\n    {3}  um  {4}", "Ya está programado:\r\n\r\n    {0}  a las  {1}   (en {2})\r\n\r\n¿Reemplazar por el nuevo?\r\n\r\n    {3}  a las  {4}", "Déjà planifié :\r\n\r\n    {0}  à  {1}   (dans {2})\r\n\r\nRemplacer par le nouveau ?\r\n\r\n    {3}  à  {4}", "已有安排：\r\n\r\n    {0}  于  {1}   （{2} 后）\r\n\r\n用新的替换？\r\n\r\n    {3}  于  {4}", "Уже запланировано:\r\n\r\n    {0}  в  {1}   (через {2})\r\n\r\nЗаменить новым?\r\n\r\n    {3}  в  {4}");
    /// <summary>
    /// Uses the same {0} to {2} layout as the first half of ScheduleAsk. It reminds the user that
    /// the action runs even after the app closes.
    /// </summary>
    public static string CloseAsk          => T("Zavíráš aplikaci, ale je naplánováno:\r\n\r\n    {0}  v  {1}   (za {2})\r\n\r\nAkce proběhne i se zavřenou aplikací. Co s ní?", "You're closing the app but something is scheduled:\r\n\r\n    {0}  at  {1}   (in {2})\r\n\r\nThe action runs even with the app closed. What now?", "Du schließt die Anwendung, aber es ist geplant:\r\n\r\n    {0}  um  {1}   (in {2})\r\n\r\nDie Aktion läuft auch bei geschlossener Anwendung. Was damit?", "Estás cerrando la aplicación, pero hay algo programado:\r\n\r\n    {0}  a las  {1}   (en {2})\r\n\r\nLa acción se ejecutará aunque la aplicación esté cerrada. ¿Qué hacer?", "Vous fermez l'application, mais quelque chose est planifié :\r\n\r\n    {0}  à  {1}   (dans {2})\r\n\r\nL'action s'exécute même avec l'application fermée. Que faire ?", "你正在关闭应用，但它安排了计划：\r\n\r\n    {0}  于  {1}   （{2} 后）\r\n\r\n即使应用关闭，操作仍会执行。该如何处理？", "Вы закрываете приложение, но что-то запланировано:\r\n\r\n    {0}  в  {1}   (через {2})\r\n\r\nДействие выполнится даже с закрытым приложением. Что с ним сделать?");

    // Лицензия
    public static string LicenceLink    => T("Licence", "License", "Lizenz", "Licencia", "Licence", "许可", "Лицензия");
    /// <summary>
    /// LicenceLink and LicenceTitle have the same words. LicenceTooltip describes the link.
    /// </summary>
    public static string LicenceTooltip => T("Zobrazit licenční podmínky", "Show license terms", "Lizenzbedingungen anzeigen", "Ver términos de licencia", "Afficher les conditions de licence", "显示许可条款", "Показать условия лицензии");
    /// <summary>
    /// The title for the licence view. It matches the link text.
    /// </summary>
    public static string LicenceTitle   => T("Licence", "License", "Lizenz", "Licencia", "Licence", "许可", "Лицензия");
    public static string LicenceText    => T(
        "PCTimer & Monitor Controll\n" +
        "Bezplatná licence\n" +
        "Zdarma pro doma i firmu. Kopírování a úpravy zakázány.\n" +
        "© Alex Sample",
        "PCTimer & Monitor Controll\n" +
        "Free license\n" +
        "Free for home and business use. Copying and modification prohibited.\n" +
        "© Alex Sample",
        "PCTimer & Monitor Controll\n" +
        "Kostenlose Lizenz\n" +
        "Kostenlos für Zuhause und Firma. Kopieren und Bearbeiten verboten.\n" +
        "© Alex Sample",
        "PCTimer & Monitor Controll\n" +
        "Licencia gratuita\n" +
        "Gratis para casa y empresa. Copiar y modificar prohibido.\n" +
        "© Alex Sample",
        "PCTimer & Monitor Controll\n" +
        "Licence gratuite\n" +
        "Gratuit pour un usage domestique et commercial. Copie et modification interdites.\n" +
        "© Alex Sample",
        "PCTimer & Monitor Controll\n" +
        "免费许可证\n" +
        "供家庭和企业免费使用。禁止复制和修改。\n" +
        "© Alex Sample",
        "PCTimer & Monitor Controll\n" +
        "Бесплатная лицензия\n" +
        "Бесплатно для дома и фирмы. Копирование и изменение запрещены.\n" +
        "© Alex Sample");

    /// <summary>
    /// Turns a whole number of minutes into a phrase made of hours and minutes, with unit words in
    /// the current language. QuickTooltip and TimeoutLabel both use it.
    /// </summary>
    public static string Span(int minutes)
    {
        // Integer division and remainder split the minutes into hours and minutes: 135 becomes h =
        // 2 and m = 15, and 59 becomes h = 0 and m = 59.
        int h = minutes / 60, m = minutes % 60;
        // When both parts are positive, both are shown, e.g. 135 gives "2 h 15 min" in English and
        // "2 ч 15 мин" in Russian.
        if (h > 0 && m > 0) return $"{h} {Hours} {m} {MinutesShort}";
        // Whole hours leave out the zero minutes: 60 gives "1 h" and 180 gives "3 h".
        if (h > 0)          return $"{h} {Hours}";
        // Anything without a positive hour part ends up here, so 45 gives "45 min" and 0 gives "0
        // min".
        return $"{m} {MinutesShort}";
    }
    /// <summary>
    /// A timeout of zero is shown as the word for "never", not as "0 min". Any other value goes
    /// through Span, so 15 gives "15 min" and 90 gives "1 h 30 min".
    /// </summary>
    public static string TimeoutLabel(int m) => m == 0 ? TimeoutNever : Span(m);

    /// <summary>
    /// Exact, case-sensitive matching: "Sleep" and "Restart" get their names. Every other input,
    /// including "Shutdown", "sleep", an empty string or null, gets the shutdown name.
    /// </summary>
    public static string ActionName(string a) => a == "Sleep" ? Action_Sleep
                                                 : (a == "Restart" ? Action_Restart : Action_Shutdown);

    /// <summary>
    /// Gives the time left until when as a rough phrase. Values are cut off, never rounded up. The
    /// result is fixed at the moment of the call, so a display that counts down has to call it
    /// again.
    /// </summary>
    public static string Remaining(DateTime when)
    {
        // DateTime subtraction works on raw ticks and ignores Kind, so when has to be on the same
        // local clock as DateTime.Now.
        TimeSpan r = when - DateTime.Now;
        // A target that is now or already past gives "0 s", never a negative value.
        if (r.TotalSeconds <= 0) return $"0 {Secs}";
        // TotalHours rather than Hours keeps whole days inside the hour count, so 26 h 5 min left
        // gives "26 h 5 min". Seconds are dropped: 1:45:30 gives "1 h 45 min".
        if (r.TotalHours >= 1) return $"{(int)r.TotalHours} {Hours} {r.Minutes} {MinutesShort}";
        // From one minute up to just under an hour, only the minute part is shown, so 5 min 59 s
        // gives "5 min".
        if (r.TotalMinutes >= 1) return $"{r.Minutes} {MinutesShort}";
        // Under a minute, the whole seconds are shown. Seconds is cut off, so 0.4 s left gives "0
        // s" and 42.9 s gives "42 s".
        return $"{r.Seconds} {Secs}";
    }
}
