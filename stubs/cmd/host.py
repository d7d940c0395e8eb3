"""Shared part of the command stand-ins for Windows (schtasks.exe, powershell.exe,
shutdown.exe, powercfg.exe): the host's state folder ($PCT_HOST) and its action log."""
import datetime, json, os

HOST = os.environ.get("PCT_HOST") or "."


def log(line):
    with open(os.path.join(HOST, "host.log"), "a", encoding="utf-8") as f:
        f.write(datetime.datetime.now().strftime("%Y-%m-%d %H:%M:%S ") + line + "\n")


def load(name, default):
    try:
        with open(os.path.join(HOST, name), encoding="utf-8") as f:
            return json.load(f)
    except (OSError, ValueError):
        return default


def save(name, data):
    with open(os.path.join(HOST, name), "w", encoding="utf-8") as f:
        json.dump(data, f, indent=1)


def tasks():
    """The Task Scheduler's one-time tasks. A task whose time has come is run (its action
    logged) and dropped, as Windows does with an expired one-time task."""
    now = datetime.datetime.now().strftime("%Y-%m-%d %H:%M:%S")
    kept = []
    for t in load("tasks.json", []):
        if t["time"] <= now:
            log("task run %s%s: %s %s" % (t["path"], t["name"], t["exe"], t["args"]))
        else:
            kept.append(t)
    save("tasks.json", kept)
    return kept
