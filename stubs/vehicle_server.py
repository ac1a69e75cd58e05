#!/usr/bin/env python3
"""Stand-in for the vehicle server ("VehicleServer") and the web API at appSettings ticketAddress,
which are not part of this project. Python 3 standard library only; see README.md.

TCP: one JSON message per line, {"id", "name", "body"}, answered from in-memory state loaded
from the data file at start (nothing is written back). HTTP: the vehicle type tree, street
address and cell lookups, and POST /terminal, a feed in place of the vehicles' GPS terminals.

    python3 stubs/vehicle_server.py [--port 9601] [--http-port 9602] [--data stubs/data.json]
"""
import argparse
import copy
import json
import math
import os
import socketserver
import sys
import threading
import time
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse

LOCK = threading.RLock()
STATE = {}
SESSIONS = set()
COUNTERS = {}


class Refused(Exception):
    """An error reply with this text."""


def log(text):
    print(text, flush=True)


def new_id(table, key):
    """An id above every id the table holds or held."""
    COUNTERS[table] = max([COUNTERS.get(table, 0)] + [r[key] for r in STATE[table]]) + 1
    return COUNTERS[table]


def in_range(value, start, end):
    """0 as start or end leaves that side of the range open."""
    return (not start or value >= start) and (not end or value <= end)


def user_vehicles(user_id):
    return {v for g in STATE['groups'] if g['user_id'] == user_id for v in g['vehicle_id']}


def asked_vehicles(session, body):
    """The listed vehicles the user sees; an empty list means all of them."""
    mine = user_vehicles(session.user['user_id'])
    asked = body.get('vehicle_id') or []
    return {v for v in asked if v in mine} if asked else mine


def find(records, key, value, what):
    for record in records:
        if record[key] == value:
            return record
    raise Refused('%s %s 不存在' % (what, value))


def own_group(session, group_id):
    group = find(STATE['groups'], 'group_id', group_id, '分组')
    if group['user_id'] != session.user['user_id']:
        raise Refused('分组 %s 不存在' % group_id)
    return group


def vehicle_of(report):
    return report['vehicle_id']


def push(name, body, vehicle_id=None, user_id=None, skip=None):
    """Sends a message with id 0 to the subscribed sessions that see the vehicle (or the user's)."""
    for session in list(SESSIONS):
        if not session.subscribed or session is skip:
            continue
        if user_id is not None and session.user['user_id'] != user_id:
            continue
        if vehicle_id is not None and vehicle_id not in user_vehicles(session.user['user_id']):
            continue
        session.send({'id': 0, 'name': name, 'body': body})


# Request handlers: each takes the session and the request body and returns the reply body.

def login(session, body):
    for user in STATE['users']:
        if user['user_name'] == body.get('user_name') and user['password'] == body.get('password'):
            session.user = user
            return {'user_id': user['user_id'], 'user_name': user['user_name'], 'full_name': user['full_name']}
    raise Refused('用户名或密码错误')


def heartbeat(session, body):
    return {}


def subscribe(session, body):
    session.subscribed = True
    return {}


def vehicle_groups(session, body):
    return {'vehicle_group_info': [
        {'group_id': g['group_id'], 'group_name': g['group_name'], 'vehicle_id': g['vehicle_id']}
        for g in STATE['groups'] if g['user_id'] == session.user['user_id']]}


def wire_group(group):
    return {'group_id': group['group_id'], 'group_name': group['group_name'], 'user_id': group['user_id']}


def insert_group(session, body):
    if not body.get('group_name'):
        raise Refused('分组名称不能为空')
    group = {'group_id': new_id('groups', 'group_id'), 'group_name': body['group_name'],
             'user_id': session.user['user_id'], 'vehicle_id': []}
    STATE['groups'].append(group)
    return {'vehicle_group': wire_group(group)}


def update_group(session, body):
    asked = body.get('vehicle_group') or {}
    if not asked.get('group_name'):
        raise Refused('分组名称不能为空')
    group = own_group(session, asked.get('group_id'))
    group['group_name'] = asked['group_name']
    return {'vehicle_group': wire_group(group)}


def delete_group(session, body):
    group = own_group(session, body.get('group_id'))
    STATE['groups'].remove(group)
    return {'group_id': group['group_id']}


def change_members(session, body, insert):
    asked = body.get('vehicles_of_group') or {}
    group = own_group(session, asked.get('group_id'))
    known = {v['vehicle_id'] for v in STATE['vehicle_bases']}
    ids = asked.get('vehicle_id') or []
    for vehicle_id in ids:
        if vehicle_id not in known or (not insert and vehicle_id not in group['vehicle_id']):
            raise Refused('车辆 %s 不存在' % vehicle_id)
    for vehicle_id in ids:
        if insert and vehicle_id not in group['vehicle_id']:
            group['vehicle_id'].append(vehicle_id)
        elif not insert:
            group['vehicle_id'].remove(vehicle_id)
    push('vehicle/AutoUserVehicle', {'vehicle_id': ids,
         'operate_type': 'OPERATE_TYPE_INSERT' if insert else 'OPERATE_TYPE_DELETE'},
         user_id=session.user['user_id'])
    return {'vehicles_of_group': {'group_id': group['group_id'], 'vehicle_id': ids}}


def records_of(table, key):
    def get(session, body):
        vehicles = asked_vehicles(session, body)
        return {key: [r for r in STATE[table] if r['vehicle_id'] in vehicles]}
    return get


def update_of(table, key, id_key, name):
    def update(session, body):
        record = body.get(key) or {}
        old = find(STATE[table], id_key, record.get(id_key), '记录')
        if old['vehicle_id'] not in user_vehicles(session.user['user_id']):
            raise Refused('记录 %s 不存在' % record.get(id_key))
        STATE[table][STATE[table].index(old)] = record
        push(name, {key: record}, vehicle_id=old['vehicle_id'], skip=session)
        return {key: record}
    return update


def last_location(session, body):
    result = []
    for vehicle_id in sorted(asked_vehicles(session, body)):
        reports = [r for r in STATE['location_reports'] if r['vehicle_id'] == vehicle_id]
        status = [s for s in STATE['online_status'] if s['vehicle_id'] == vehicle_id]
        if reports or status:
            result.append({'location_report': max(reports, key=lambda r: r['report_time']) if reports else None,
                           'online_status': status[0] if status else None})
    return {'last_location_and_status': result}


def history_locations(session, body):
    vehicle_id, start, end = body.get('vehicle_id'), body.get('start_datetime'), body.get('end_datetime')
    if vehicle_id not in user_vehicles(session.user['user_id']):
        return {'location_report': [], 'parking_report': []}
    return {'location_report': sorted((r for r in STATE['location_reports'] if r['vehicle_id'] == vehicle_id
                                       and in_range(r['report_time'], start, end)), key=lambda r: r['report_time']),
            'parking_report': [p for p in STATE['parking_reports'] if p['location_report']['vehicle_id'] == vehicle_id
                               and in_range(p['start_parking_time'], start, end)]}


def history_alarms(session, body):
    vehicle_id, types = body.get('vehicle_id'), body.get('alarm_type') or []
    visible = vehicle_id in user_vehicles(session.user['user_id'])
    return {'alarm_report': [a for a in STATE['alarm_reports'] if visible
                             and a['location_report']['vehicle_id'] == vehicle_id
                             and in_range(a['location_report']['report_time'], body.get('start_datetime'), body.get('end_datetime'))
                             and (not types or a['alarm_type'] in types)]}


def insert_rules(session, body):
    mine = user_vehicles(session.user['user_id'])
    for vehicle_id in body.get('vehicle_id') or []:
        if vehicle_id not in mine:
            raise Refused('车辆 %s 不存在' % vehicle_id)
    for vehicle_id in body.get('vehicle_id') or []:
        rule = {key: body.get(key) for key in
                ('monitor_event', 'creator', 'created_time', 'description', 'begin_hour', 'end_hour', 'paramter')}
        rule['vehicle_id'] = vehicle_id
        STATE['monitor_rules'].append({'rule_id': new_id('monitor_rules', 'rule_id'),
                                       'monitor_rule_without_id': rule})
    return {}


def delete_rule(session, body):
    rule = find(STATE['monitor_rules'], 'rule_id', body.get('rule_id'), '监控规则')
    STATE['monitor_rules'].remove(rule)
    return {'rule_id': rule['rule_id']}


def rules_of_vehicle(session, body):
    return {'monitor_rule': [r for r in STATE['monitor_rules']
                             if r['monitor_rule_without_id']['vehicle_id'] == body.get('vehicle_id')]}


def rule_by_id(session, body):
    return {'monitor_rule': find(STATE['monitor_rules'], 'rule_id', body.get('rule_id'), '监控规则')}


def unhandled_messages(session, body):
    vehicles = asked_vehicles(session, body)
    return {'monitor_message': [m for m in STATE['monitor_messages']
                                if m['monitor_message_without_id']['vehicle_id'] in vehicles]}


def deal_message(session, body):
    message = find(STATE['monitor_messages'], 'message_id', body.get('message_id'), '未处理的监控消息')
    STATE['monitor_messages'].remove(message)
    fields = message['monitor_message_without_id']
    rules = [r for r in STATE['monitor_rules'] if r['rule_id'] == fields['rule_id']]
    STATE['monitor_history'].append({'monitor_rule': copy.deepcopy(rules[0]) if rules else None,
                                     'first_triggered_time': fields['first_triggered_time'],
                                     'last_triggered_time': fields['last_triggered_time'],
                                     'handler': body.get('handler'), 'handle_time': int(time.time()),
                                     'result': body.get('result')})
    if body.get('delete_rule') and rules:
        STATE['monitor_rules'].remove(rules[0])
    return {}


def monitor_history(session, body):
    return {'monitor_history': [h for h in STATE['monitor_history'] if h['monitor_rule']
                                and h['monitor_rule']['monitor_rule_without_id']['vehicle_id'] == body.get('vehicle_id')
                                and in_range(h['first_triggered_time'], body.get('begin_time'), body.get('end_time'))]}


def wire_history(history):
    return {k: v for k, v in history.items() if k != 'user_id'}


def insert_history(session, body):
    history = dict(body.get('operate_history') or {}, user_id=session.user['user_id'])
    STATE['operate_history'].append(history)
    return {'operate_history': wire_history(history)}


def operate_history(by_user):
    def get(session, body):
        return {'operate_history': [wire_history(h) for h in STATE['operate_history']
                                    if (h['user_id'] == session.user['user_id'] if by_user
                                        else h['vehicle_id'] == body.get('vehicle_id'))
                                    and in_range(h['operate_time'], body.get('start_time'), body.get('end_time'))]}
    return get


HANDLERS = {
    'RequestLogin': login,
    'RequestHeartbeat': heartbeat,
    'RequestSubscribeVehicles': subscribe,
    'RequestVehicleGroups': vehicle_groups,
    'RequestInsertVehicleGroup': insert_group,
    'RequestUpdateVehicleGroup': update_group,
    'RequestDeleteVehicleGroup': delete_group,
    'RequestInsertVehiclesOfGroup': lambda s, b: change_members(s, b, True),
    'RequestDeleteVehiclesOfGroup': lambda s, b: change_members(s, b, False),
    'RequestVehicleBases': records_of('vehicle_bases', 'vehicle_base'),
    'RequestUpdateVehicleBase': update_of('vehicle_bases', 'vehicle_base', 'vehicle_id', 'vehicle/ResponseUpdateVehicleBase'),
    'RequestVehicleOwners': records_of('vehicle_owners', 'vehicle_owner'),
    'RequestUpdateVehicleOwner': update_of('vehicle_owners', 'vehicle_owner', 'owner_id', 'vehicle/ResponseUpdateVehicleOwner'),
    'RequestServiceInfos': records_of('service_infos', 'service_info'),
    'RequestUpdateServiceInfo': update_of('service_infos', 'service_info', 'service_id', 'vehicle/ResponseUpdateServiceInfo'),
    'RequestVehicleLastLocation': last_location,
    'RequestHistoryLocationReports': history_locations,
    'RequestHistoryAlarmReports': history_alarms,
    'RequestInsertMonitorRuleOfVehicles': insert_rules,
    'RequestDeleteMonitorRule': delete_rule,
    'RequestMonitorRulesByVehicleId': rules_of_vehicle,
    'RequestMonitorRuleByRuleId': rule_by_id,
    'RequestUnhandledMonitorMessage': unhandled_messages,
    'RequestDealMonitorMessage': deal_message,
    'RequestMonitorHistory': monitor_history,
    'RequestInsertOperatedHistory': insert_history,
    'RequestVehicleOperatedHistory': operate_history(False),
    'RequestUserOperatedHistory': operate_history(True),
}


class Session(socketserver.StreamRequestHandler):
    """One TCP connection: its logged-in user and whether it subscribed."""

    def setup(self):
        super().setup()
        self.user, self.subscribed, self.write_lock = None, False, threading.Lock()

    def send(self, message):
        data = (json.dumps(message, ensure_ascii=False) + '\n').encode('utf-8')
        try:
            with self.write_lock:
                self.wfile.write(data)
                self.wfile.flush()
        except OSError:
            pass

    def handle(self):
        with LOCK:
            SESSIONS.add(self)
        try:
            for line in self.rfile:
                if line.strip():
                    self.answer(line)
        finally:
            with LOCK:
                SESSIONS.discard(self)

    def answer(self, line):
        try:
            message = json.loads(line.decode('utf-8'))
        except ValueError:
            log('%s: unreadable line' % (self.client_address,))
            return
        message_id, name = message.get('id', 0), message.get('name', '')
        user = self.user['user_name'] if self.user else '-'
        log('%s %s id=%s %s' % (self.client_address[1], user, message_id, name))
        kind = name.split('/')[-1]
        reply = {'id': message_id, 'name': name.replace('/Request', '/Response', 1)}
        try:
            handler = HANDLERS.get(kind)
            if handler is None:
                raise Refused('未知的消息: ' + name)
            if self.user is None and kind not in ('RequestLogin', 'RequestHeartbeat'):
                raise Refused('未登录')
            with LOCK:
                reply['body'] = handler(self, message.get('body') or {})
        except Refused as refused:
            reply['error'] = str(refused)
        self.send(reply)


TERMINAL = {
    'vehicle/AutoLocationReport': ('location_report', 'location_reports', vehicle_of),
    'vehicle/AutoOnlineStatus': ('online_status', 'online_status', vehicle_of),
    'vehicle/AutoAlarmReport': ('alarm_report', 'alarm_reports', lambda a: a['location_report']['vehicle_id']),
    'vehicle/AutoMonitorMessage': ('monitor_message', 'monitor_messages',
                                   lambda m: m['monitor_message_without_id']['vehicle_id']),
}


def terminal_feed(name, body):
    """A report from a vehicle's terminal: kept in the state, then pushed to who sees the vehicle."""
    key, table, vehicle = TERMINAL[name]
    record = body[key]
    vehicle_id = vehicle(record)
    if name == 'vehicle/AutoOnlineStatus':
        STATE[table] = [s for s in STATE[table] if s['vehicle_id'] != vehicle_id]
    if name == 'vehicle/AutoMonitorMessage' and not record.get('message_id'):
        record['message_id'] = new_id('monitor_messages', 'message_id')
    STATE[table].append(record)
    push(name, {key: record}, vehicle_id=vehicle_id)


def distance_km(lat1, lon1, lat2, lon2):
    p1, p2 = math.radians(lat1), math.radians(lat2)
    a = math.sin((p2 - p1) / 2) ** 2 + math.cos(p1) * math.cos(p2) * math.sin(math.radians(lon2 - lon1) / 2) ** 2
    return 6371.0 * 2 * math.asin(math.sqrt(a))


class WebApi(BaseHTTPRequestHandler):
    def reply(self, status, body):
        data = json.dumps(body, ensure_ascii=False).encode('utf-8')
        self.send_response(status)
        self.send_header('Content-Type', 'application/json; charset=utf-8')
        self.send_header('Content-Length', str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        url = urlparse(self.path)
        query = {k: v[0] for k, v in parse_qs(url.query).items()}
        try:
            with LOCK:
                if url.path == '/api/vehicle_types/':
                    return self.reply(200, {'vehicle_type_tree': STATE['vehicle_type_tree']})
                if url.path == '/api/address/':
                    lat, lon = float(query['lat']), float(query['lon'])
                    near = sorted((distance_km(lat, lon, p['latitude'], p['longitude']), p['address'])
                                  for p in STATE['places'])
                    return self.reply(200, {'address': near[0][1] if near and near[0][0] <= 2.0 else ''})
                if url.path == '/api/cell/':
                    asked = [int(query[k]) for k in ('mcc', 'mnc', 'lac', 'ci')]
                    for c in STATE['cells']:
                        if [c['mcc'], c['mnc'], c['lac'], c['ci']] == asked:
                            return self.reply(200, {'found': True, 'address': c['address'], 'longitude': c['longitude'],
                                                    'latitude': c['latitude'], 'radius': c['radius']})
                    return self.reply(200, {'found': False, 'address': '', 'longitude': 0.0, 'latitude': 0.0, 'radius': 0})
        except (KeyError, ValueError):
            return self.reply(400, {'error': 'bad query'})
        self.reply(404, {'error': 'not found'})

    def do_POST(self):
        if urlparse(self.path).path != '/terminal':
            return self.reply(404, {'error': 'not found'})
        try:
            message = json.loads(self.rfile.read(int(self.headers.get('Content-Length', 0))).decode('utf-8'))
            log('terminal %s' % message.get('name'))
            with LOCK:
                terminal_feed(message['name'], message['body'])
        except (KeyError, TypeError, ValueError) as error:
            return self.reply(400, {'error': 'bad report: %s' % error})
        self.reply(200, {})

    def log_message(self, format, *args):
        log('http %s' % (format % args))


class TcpServer(socketserver.ThreadingTCPServer):
    daemon_threads = True
    allow_reuse_address = True


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument('--port', type=int, default=9601)
    parser.add_argument('--http-port', type=int, default=9602)
    parser.add_argument('--data', default=os.path.join(os.path.dirname(os.path.abspath(__file__)), 'data.json'))
    args = parser.parse_args()
    with open(args.data, encoding='utf-8') as f:
        STATE.update(json.load(f))
    tcp = TcpServer(('127.0.0.1', args.port), Session)
    http = ThreadingHTTPServer(('127.0.0.1', args.http_port), WebApi)
    http.daemon_threads = True
    threading.Thread(target=http.serve_forever, daemon=True).start()
    log('vehicle server on 127.0.0.1:%d, web API on http://127.0.0.1:%d/' % (args.port, args.http_port))
    try:
        tcp.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == '__main__':
    sys.exit(main())
